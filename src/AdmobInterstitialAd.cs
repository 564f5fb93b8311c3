using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

/// <summary>
/// Interstitial ad requested at Start; the menus show it every fourth round end, restart or level
/// start, and the end screens' ad button on request.
/// </summary>
public class AdmobInterstitialAd : MonoBehaviour {

	public string adUnitId;

	private InterstitialAd interstitial;
	private bool adClosed;

	void Start () {
		RequestInterstitial ();
	}

	private void RequestInterstitial () {
		interstitial = new InterstitialAd (adUnitId);
		interstitial.OnAdClosed += HandleOnAdClosed;
		interstitial.LoadAd (new AdRequest.Builder ().Build ());
	}

	private void HandleOnAdClosed (object sender, EventArgs args) {
		adClosed = true;
		// An interstitial is shown once, so the next one is requested.
		RequestInterstitial ();
	}

	// Shows the ad if one has loaded, waits until it is closed, then calls afterAd.
	public IEnumerator ShowAd (Action afterAd = null) {
		if (interstitial.IsLoaded ()) {
			adClosed = false;
			interstitial.Show ();
			while (!adClosed) {
				yield return null;
			}
		}
		if (afterAd != null) {
			afterAd ();
		}
	}

	public IEnumerator ShowAdWithRestart () {
		return ShowAd (() => SceneManager.LoadScene (SceneManager.GetActiveScene ().name));
	}

	public IEnumerator ShowAdWithNextLevel () {
		return ShowAd (() => SceneManager.LoadScene ("" + PlayerPrefs.GetInt ("LEVEL")));
	}
}
