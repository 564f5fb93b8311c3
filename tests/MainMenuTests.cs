/*
 * Plays through the main menu and checks screen switching, level loading, level locks, the ad
 * counter, the level list and saved settings. Tests feed clicks and frames through Run and read
 * ActiveScene, canvases and PlayerPrefs; prefs written before the first frame stand for an earlier
 * session.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : Scene {
	[Fact]
	public void MenuStartsLevelOne () {
		string output = Run ("click MainMenuGameController Play", "click MainMenuGameController LevelSelect 1", "frames 1");
		Assert.Contains ("Loaded scene \"1\"", output);
		Assert.Equal ("1", ActiveScene);
		Assert.NotNull (GameObject.Find ("Car"));
	}

	[Fact]
	public void PlayBackAndQuitSwitchScreens () {
		Run ("click MainMenuGameController Play");
		Assert.False (Get<Canvas> ("Canvas-1").enabled);
		Assert.True (Get<Canvas> ("Canvas-2").enabled);
		Run ("click MainMenuGameController Back");
		Assert.True (Get<Canvas> ("Canvas-1").enabled);
		Assert.False (Get<Canvas> ("Canvas-2").enabled);
		Run ("click MainMenuGameController Quit");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void ChosenColourComesBackInTheNextMenu () {
		Run ("click MainMenuGameController ChangeBodyColor 2", "click MainMenuGameController LevelSelect 1", "frames 1",
			"click GameController Quit", "frames 1");
		// Colour index 2, chosen before playing, is still shown as the yellow texture once Quit
		// returns to the menu.
		Assert.Equal ("yellow", Get<MainMenuController> ("MainMenuGameController").bodyMaterial.mainTexture.name);
	}

	[Fact]
	public void LevelTwoOpensOnlyOnceLevelOneIsWon () {
		Run ("frames 1");
		Assert.False (Get<Image> ("Lock-1").enabled);
		Assert.True (Get<Image> ("Lock-2").enabled);
		// Level 2 is still locked, so selecting it keeps the menu scene loaded.
		Run ("click MainMenuGameController LevelSelect 2", "frames 1");
		Assert.Equal ("Main Scene", ActiveScene);

		StartLevel ();
		// Placing the car at the origin parks it in the spot, which wins level 1 and opens level 2
		// before Quit.
		Run ("place Car 0 0 0", "frames 2", "click GameController Quit", "frames 1");
		Assert.False (Get<Image> ("Lock-2").enabled);
		Run ("click MainMenuGameController LevelSelect 2", "frames 1");
		Assert.Equal ("2", ActiveScene);
	}

	[Fact]
	public void EveryFourthLevelStartGoesThroughTheAd () {
		for (int start = 1; start <= 3; start++) {
			// Three starts, each quit again, print no interstitial; the fourth prints it, loads
			// the level anyway and resets AD_CONTROLLER to 0.
			Assert.DoesNotContain ("Interstitial", Run ("click MainMenuGameController LevelSelect 1", "frames 1", "click GameController Quit", "frames 1"));
		}
		string output = Run ("click MainMenuGameController LevelSelect 1", "frames 1");
		Assert.Contains ("Interstitial ad shown", output);
		Assert.Equal ("1", ActiveScene);
		Assert.Equal (0, PlayerPrefs.GetInt ("AD_CONTROLLER"));
	}

	[Fact]
	public void LevelListShowsOpenEntriesAndTheirTimes () {
		// RESTART-V1-0-0 is set so the first frame keeps the prefs written below;
		// ListWipesOldPrefsOnce shows the first frame clearing old keys when it is absent.
		PlayerPrefs.SetInt ("RESTART-V1-0-0", 0);
		PlayerPrefs.SetInt ("LEVEL-1", 1);
		PlayerPrefs.SetInt ("TIME-1", 65);
		PlayerPrefs.SetInt ("LEVEL-2", 1);
		PlayerPrefs.SetInt ("TIME-2", 725);
		Run ("frames 1");
		Transform first = GameObject.Find ("0").transform, second = GameObject.Find ("1").transform, third = GameObject.Find ("2").transform;
		Transform locked = GameObject.Find ("3").transform;
		Assert.Equal ("1", first.GetChild (0).GetComponent<Text> ().text);
		Assert.False (first.GetChild (1).gameObject.activeSelf);
		Assert.Equal ("-", first.GetChild (2).GetComponent<Text> ().text);
		// TIME values are seconds shown as mm:ss: 65 is 1×60+5, giving 01:05, and 725 is 12×60+5,
		// giving 12:05.
		Assert.Equal ("01:05", second.GetChild (2).GetComponent<Text> ().text);
		Assert.Equal ("12:05", third.GetChild (2).GetComponent<Text> ().text);
		Assert.False (locked.GetChild (0).gameObject.activeSelf);
		Assert.True (locked.GetChild (1).gameObject.activeSelf);

		// Six cells in three columns on a panel 900 by 500: two rows of 280, 100 over the panel.
		RectTransform content = (RectTransform) GameObject.Find ("Content").transform;
		Assert.Equal (new Vector2 (280, 280), content.GetComponent<GridLayoutGroup> ().cellSize);
		Assert.Equal (100, content.sizeDelta.y);

		// Cell 3 is locked, so clicking it keeps the menu; cell 1 loads scene 1.
		Run ("click 3", "frames 1");
		Assert.Equal ("Main Scene", ActiveScene);
		Run ("click 1", "frames 1");
		Assert.Equal ("1", ActiveScene);
	}

	[Fact]
	public void ListWipesOldPrefsOnce () {
		PlayerPrefs.SetInt ("OPEN_LEVEL_2", 1);
		Run ("frames 1");
		Assert.False (PlayerPrefs.HasKey ("OPEN_LEVEL_2"));
		Assert.Equal (1, PlayerPrefs.GetInt ("OPEN_LEVEL_1"));
	}

	[Fact]
	public void MusicVolumeFollowsTheSoundSetting () {
		PlayerPrefs.SetInt ("RESTART-V1-0-0", 0);
		PlayerPrefs.SetInt ("GAME_SOUND", 0);
		Run ("frames 1");
		Assert.Equal ("menu-music", Get<AudioSource> ("MenuMusic").clip.name);
		Assert.Equal (0, AudioListener.volume);
	}
}
