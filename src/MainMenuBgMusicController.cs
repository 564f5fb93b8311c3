using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class MainMenuBgMusicController : MonoBehaviour {

	public AudioClip bgMusic;

	// Use this for initialization
	void Start () {
		GetComponent<AudioSource> ().clip = bgMusic;
		// GAME_SOUND holds 1 or 0, so it maps straight onto full or muted volume.
		AudioListener.volume = PlayerPrefs.GetInt ("GAME_SOUND", 1);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
