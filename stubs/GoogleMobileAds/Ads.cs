// Stand-in for the ad SDK (not the SDK itself): the types src/GoogleMobileAds names and does not hold,
// and the interstitial that AdmobInterstitialAd uses. No ad network is reached: an interstitial loads
// at once and closes as soon as it is shown.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class CustomNativeEventArgs : EventArgs { }

	public class InterstitialAd
	{
		bool loaded;

		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd (string adUnitId) { }

		public void LoadAd (AdRequest request) { loaded = true; }

		public bool IsLoaded () { return loaded; }

		public void Show ()
		{
			if (!loaded) return;
			loaded = false;
			UnityEngine.Debug.Log ("Interstitial ad shown");
			if (OnAdClosed != null) OnAdClosed (this, EventArgs.Empty);
		}
	}
}
