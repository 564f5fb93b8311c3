using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour {

	private Canvas canvas1;
	private Canvas canvas2;

	public Texture[] carBodyTexture;
	public Material bodyMaterial;

	[HideInInspector]
	public int lastCarBodyTextureId;

	public Image[] levelLockedSet;

	// Use this for initialization
	void Start () 
	{
		// Başlangıçta Canvas-1 Enable, Canvas-2 Enable değil
		// Yeri assignlaryalım
		canvas1 = GameObject.Find ("Canvas-1").GetComponent<Canvas>();
		// Both canvases are looked up by name and must exist in the scene, or Start throws.
		canvas2 = GameObject.Find ("Canvas-2").GetComponent<Canvas>();

		canvas1.enabled = true;
		canvas2.enabled = false;

		// Kaydedilen araba rengini set edelim.
		ChangeBodyColor (PlayerPrefs.GetInt ("CAR_BODY_MATERIAL", 0));

		// Level 1, en baştan açıktır.
		PlayerPrefs.SetInt ("OPEN_LEVEL_"+(1), 1);

		// Level iconları disible/enable işlemleri.
		for (int i = 0; i < levelLockedSet.Length; i++) 
		{
			// levelLockedSet[i] is the lock icon of level i + 1. It is hidden once that level is
			// unlocked, and level 1 is always unlocked just above.
			if (PlayerPrefs.GetInt ("OPEN_LEVEL_"+(i + 1), 0) == 1) 
			{
				levelLockedSet [i].enabled = false;
			}
		}
	}
	
	# region Play/Back Buttonları İçin Kullanılan Fonksiyonlar.
	/*
	 * Canvas setlemek için kullanılan fonksiyonlar.
	 */
	// Play tıklandığı zaman Canvas-2'yi aktif edip, Canvas-1'i disible ediireceğiz.
	public void Play () {
		canvas1.enabled = false;
		canvas2.enabled = true;
	}

	// Back tıklandığı zaman Canvas-1'i aktif edip, Canvas-2'yi disible ediireceğiz.
	public void Back () {
		canvas1.enabled = true;
		canvas2.enabled = false;
	}

	// Oyundan çıkıyoruz.
	public void Quit () {
		Application.Quit();
	}

	# endregion

	/*
	 * 
	 * Araba Kaplama Değiştirerek 
	 * Karaltmak İçin Kullanılan Fonksiyonlar 
	 * 
	 * 
	 */
	public void ChangeBodyColor (int id) {
		// id must be a valid index into carBodyTexture. The texture goes onto the shared material,
		// so every renderer using it changes.
		this.lastCarBodyTextureId = id;
		this.bodyMaterial.mainTexture = this.carBodyTexture [id];
	}

	/*********************************************************
	 * 
	 * Level Select Fonksiyonadan sonra
	 * SceneManagement da belirtilen belli 
	 * Scene'ye gidilir.
	 * 
	 * 
	 *********************************************************/
	public void LevelSelect (int level) {
		// Level açık mı diye kontrol ediyoruz.
		if (PlayerPrefs.GetInt ("OPEN_LEVEL_" + level, 0) == 1) 
		{
			// Araba texture'ünü kaydediyoruz.
			PlayerPrefs.SetInt ("CAR_BODY_MATERIAL", this.lastCarBodyTextureId);

			// Only unlocked levels start. The colour is saved first so the game scene can read it.
			ShowAdWithPlay (level);
		}
	}

	private void ShowAdWithPlay (int level) {
		// Her 4 levelde bir reklam gösteriyoruz.
		if (PlayerPrefs.GetInt ("AD_CONTROLLER", 0) == 3) 
		{
			// ShowAdWithNextLevel takes no level argument, so the chosen level is stored under
			// LEVEL before the ad path begins.
			PlayerPrefs.SetInt ("LEVEL", level);
			// reklamı göstereceğiz.
			AdmobInterstitialAd admobInterstitialAd = GameObject.Find ("MainMenuGameController").GetComponent<AdmobInterstitialAd> ();
			StartCoroutine(admobInterstitialAd.ShowAdWithNextLevel ());
			// Tekrar 0 yapıyoruz.
			PlayerPrefs.SetInt ("AD_CONTROLLER", 0);
		}
		// hiç reklam göstermiyoruz.
		else {
			SceneManager.LoadScene (""+level);
			// Increments the counter shared with GameMenuController.
			PlayerPrefs.SetInt ("AD_CONTROLLER", PlayerPrefs.GetInt ("AD_CONTROLLER", 0) + 1);
		}
	}
}
