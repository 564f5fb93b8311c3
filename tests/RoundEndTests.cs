/*
 * Checks how a level round ends: winning by parking, losing by crashing, the top-bar buttons,
 * restarts and the ads between rounds. Each test starts a level through StartLevel and then plays
 * commands through Run, reading canvases, the time scale, the car body and PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class RoundEndTests : Scene {
	static bool Shown (string canvas) { return Get<Canvas> (canvas).enabled; }

	[Fact]
	public void ParkingInTheSpotWinsOnceAndOpensTheNextLevel () {
		StartLevel ();
		// An offset of 1.5 sideways is enough to miss the spot.
		Run ("place Car 1.5 0 0", "frames 2");
		Assert.False (Shown ("WinCanvas"));
		// Front rays on their marker, then only the rear ones: never all four at once.
		Run ("place Car 0 0 -5", "frames 2", "place Car 0 0 5", "frames 2");
		Assert.False (Shown ("WinCanvas"));
		Run ("place Car 0 0 0", "frames 2");
		Assert.True (Shown ("WinCanvas"));
		Assert.False (Shown ("CarControlCanvas-1"));
		Assert.True (Get<Rigidbody> ("Car").isKinematic);
		Assert.Equal (1, PlayerPrefs.GetInt ("OPEN_LEVEL_2"));
		Run ("frames 10");
		Assert.Equal (2, PlayerPrefs.GetInt ("AD_CONTROLLER"));
	}

	[Fact]
	public void LeavingTheWinTriggerWinsOnce () {
		StartLevel ();
		Run ("exit ParkingZone CarBody", "exit ParkingZone CarBody");
		Assert.True (Shown ("WinCanvas"));
		// Two exits give the same AD_CONTROLLER of 2 as one parking win, so the second exit adds
		// nothing.
		Assert.Equal (2, PlayerPrefs.GetInt ("AD_CONTROLLER"));
	}

	[Fact]
	public void CrashOnANamedOrBarrierObjectLoses () {
		StartLevel ();
		Run ("hit Car Ground");
		Assert.False (Shown ("LoseCanvas"));
		Run ("hit Car _Beton");
		Assert.True (Shown ("LoseCanvas"));
		Assert.True (Get<Rigidbody> ("Car").isKinematic);

		// After Restart and 70 frames a hit on Wall loses too; pausing is then refused: no pause
		// canvas, and the time scale stays 1.
		Run ("click GameController Restart", "frames 70", "hit Car Wall");
		Assert.True (Shown ("LoseCanvas"));
		Run ("click GameController TopBarPause");
		Assert.False (Shown ("PauseCanvas"));
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void TopBarPausesAndFlipsSoundCameraAndSettings () {
		StartLevel ();
		Run ("click GameController TopBarPause");
		Assert.Equal (0, Time.timeScale);
		Assert.True (Shown ("PauseCanvas"));
		Assert.False (Shown ("CarControlCanvas-1"));
		// Toggling settings twice while paused keeps time stopped; only TopBarPause resumes.
		for (int click = 1; click <= 2; click++) {
			Run ("click GameController TopBarSettings");
			Assert.Equal (0, Time.timeScale);
		}
		Run ("click GameController TopBarPause");
		Assert.Equal (1, Time.timeScale);
		Assert.True (Shown ("CarControlCanvas-1"));

		Run ("click GameController TopBarSound");
		Assert.Equal (0, PlayerPrefs.GetInt ("GAME_SOUND"));
		Assert.Equal ("sound-off", Get<UnityEngine.UI.Image> ("SoundButton").sprite.name);
		Assert.Equal (0, AudioListener.volume);
		Run ("click GameController TopBarChangeCamera");
		Assert.True (Get<Camera> ("InsideCamera").enabled);
		Assert.False (Get<Camera> ("OutsideCamera").enabled);
		Run ("click GameController TopBarSettings");
		Assert.True (Shown ("SettingsCanvas"));
		Assert.Equal (0, Time.timeScale);

		// The inside-camera choice carries over into level 2.
		Run ("click GameController NextLevel", "frames 1");
		Assert.Equal ("2", ActiveScene);
		Assert.False (Get<Camera> ("OutsideCamera").enabled);
		Run ("click GameController Quit", "frames 1");
		Assert.Equal ("Main Scene", ActiveScene);
	}

	[Fact]
	public void FourthRestartGoesThroughTheAdAndStillReloads () {
		StartLevel ();
		for (int restart = 1; restart <= 2; restart++) {
			// Two restarts pass without the ad; the third shows it, still reloads scene 1 and
			// resets the counter, so the start made by StartLevel counts as one of the four.
			Assert.DoesNotContain ("Interstitial", Run ("click GameController Restart", "frames 1"));
		}
		string output = Run ("click GameController Restart", "frames 1");
		Assert.Contains ("Interstitial ad shown", output);
		Assert.Contains ("Loaded scene \"1\"", output);
		Assert.Equal (0, PlayerPrefs.GetInt ("AD_CONTROLLER"));
	}

	[Fact]
	public void WatchAdShowsTheAdThenTheNextLevel () {
		StartLevel ();
		// WatchAd is offered on the lose screen here, and it leads to scene 2 rather than a
		// reload.
		string output = Run ("hit Car _Beton", "click GameController WatchAd", "frames 1");
		Assert.Contains ("Interstitial ad shown", output);
		Assert.Equal ("2", ActiveScene);
	}
}
