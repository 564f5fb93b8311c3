/*
 * On start, posts a form with the device identifier, fixed score and game fields and a platform
 * code to a per-platform endpoint, then logs whether the request failed.
 */
using UnityEngine;
using System.Collections;

public class SendWebController : MonoBehaviour {

	// URL address
	private string URL_ANDROID = "http://" + "www.stats.example/GameServices.php";
	private string URL_IOS = "http://" + "www." + "stats.example/GameServices.php";

	// Use this for initialization
	void Start () {
		SendWeb ();
	}

	private void SendWeb () {
		WWWForm form = new WWWForm ();
		form.AddField ("macAddress", SystemInfo.deviceUniqueIdentifier);
		form.AddField ("score", 0);
		form.AddField ("game", 8);

		// Platforms other than Android and iOS send nothing.
		if (Application.platform == RuntimePlatform.Android) 
		{
			form.AddField ("platform", 0);
			WWW www = new WWW (URL_ANDROID, form);
			StartCoroutine (WaitForRequest (www));
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			form.AddField ("platform", 1);
			WWW www = new WWW (URL_IOS, form);
			StartCoroutine (WaitForRequest (www));
		}
	}

	IEnumerator WaitForRequest(WWW www)
	{
		// Yielding the request waits until it completes before its error is checked.
		yield return www;

		// check for errors
		if (www.error != null)
		{
			Debug.Log("Error!");
		} else {
			Debug.Log("Okey!");
		}    
	}
}
