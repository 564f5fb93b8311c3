using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Both components are required so the GetComponent calls in Start always find them.
/// </summary>
[RequireComponent (typeof(CGAccelerationController), typeof(SteeringWheel))]
public class GameMenuController : MonoBehaviour {

	public CGCarController carController;

	private CGAccelerationController accelerationController;
	private SteeringWheel steeringWheel;

	public Canvas winCanvas;
	public Canvas loseCanvas;
	public Canvas pauseCanvas;
	public Canvas settingsCanvas;
	public Canvas firstCarControlCanvas;
	public Canvas secondCarControlCanvas;

	public Image soundImage;
	public Sprite soundOnTexture;
	public Sprite soundOffTexture;

	public Camera outsideCam;
	public Camera insideCam;

	private bool paused;

	[HideInInspector]
	public float time;
	[HideInInspector]
	public bool gameEnd;

	/*
	 * Maksimum harita sayısı, 
	 * sonraki levela geçerken 
	 * kullanılacak.
	 */
	private int MAX_LEVEL = 5;

	/// <summary>
	/// Resets timeScale to 1 on scene load, because a pause or the settings panel in an earlier
	/// scene can leave it at 0.
	/// </summary>
	void Start () 
	{
		// Sayfa açıldığı zaman zamanı normal seyrettiriyoruz.
		// MainMenu'den buraya geçerken sepileri sıfırlıyoruz.
		Time.timeScale = 1;

		accelerationController = GetComponent<CGAccelerationController> ();
		steeringWheel = GetComponent<SteeringWheel> ();

		// Tercihlere göre ses ve kamerayı ayarlayalım.
		SetSound ();
		SetCamera ();

		// Hangi araç kontrolü olacağını ayarlayalım.
		// Default olarak birinci kontrol açılıyor.
		EnableCarControlCanvas (PlayerPrefs.GetInt ("CAR_CONTROL_UI", 1));
	}

	/// <summary>
	/// After a win or loss the top-bar pause button does nothing, so it cannot reopen the pause
	/// canvas over the end screen.
	/// </summary>
	public void TopBarPause() {
		if (!gameEnd) 
		{
			// Game Over yerse Topbar da pause yapılamıyor.
			if (paused) 
			{
				Resume();
			} else 
			{
				Pause();
			}
		}
	}

	public void TopBarSound() {
		// Sound tıklandığı zaman True ise False, false ise true yapıyor.
		ChangeSound ();
	}

	public void TopBarChangeCamera() {
		// Kamera tıklandığı zaman dış kamera ile iç kamera arasında geçiş yapıyor.
		ChangeCamera ();
	}

	public void TopBarSettings() {
		// Settings tıklandığı zaman True ise False, false ise true yapıyor.
		// Closing the panel while paused keeps the time stopped.
		Time.timeScale = (settingsCanvas.enabled && !paused) ? 1 : 0;
		settingsCanvas.enabled = !settingsCanvas.enabled;
	}

	public void Pause () {
		paused = true;
		Time.timeScale = 0f;
		pauseCanvas.enabled = true;
		// Hides the control UI so the on-screen buttons cannot drive the car while paused.
		CloseCarControlCanvas ();
	}

	public void Resume () 
	{
		// Resume tıklandığı zaman normal zamanı seyrettiriyoruz.
		// Pause gözükmüyor.
		paused = false;
		Time.timeScale = 1;
		pauseCanvas.enabled = false;
		// Reapplies the saved scheme, which re-enables the matching canvas and input component.
		EnableCarControlCanvas (PlayerPrefs.GetInt ("CAR_CONTROL_UI", 1));
	}

	public void Quit () {
		// Ana sayfaya dönüyor.
		SceneManager.LoadScene ("Main Scene");
	}

	public void Restart () {
		ShowAdWithRestart ();
	}

	/// <summary>
	/// Scene names must be plain level numbers, or int.Parse throws a FormatException.
	/// </summary>
	public void NextLevel () {
		// Mevcut haritayı IntParse ile Int tipine çeviriyoruz.
		int mevcutHarita = int.Parse (SceneManager.GetActiveScene().name);

		// Eğer son haritada değil ise bir sonraki haritayı açıyoruz.
		if (mevcutHarita < MAX_LEVEL) {
			// Son harita değil ise sonraki haritayı açıyoruz.
			SceneManager.LoadScene (""+(mevcutHarita + 1));
		}
	}

	public void CarControlSelected (int id) {
		EnableCarControlCanvas (id);
		// Called after a selection to close the settings canvas and undo its timeScale flip.
		TopBarSettings ();
	}

	private void ChangeSound () {
		// GAME_SOUND is stored as 1 for on and 0 for off, defaulting to on, so 1 - value toggles
		// it.
		PlayerPrefs.SetInt ("GAME_SOUND", 1 - PlayerPrefs.GetInt ("GAME_SOUND", 1));
		SetSound ();
	}

	private void SetSound () {
		// Eğer ses açıksa true dönüyor ve sesleri açtırıyoruz.
		if (PlayerPrefs.GetInt ("GAME_SOUND", 1) == 1) {
			AudioListener.volume = 1;
			soundImage.sprite = soundOnTexture;
		}
		// Eğer ses kapalı ise false dönüyor ve sesleri sıfırlıyoruz.
		else {
			AudioListener.volume = 0;
			soundImage.sprite = soundOffTexture;
		}
	}

	private void ChangeCamera () {
		// GAME_CAMERA uses the same 0/1 toggle: 1 means the outside camera and 0 the inside one.
		PlayerPrefs.SetInt ("GAME_CAMERA", 1 - PlayerPrefs.GetInt ("GAME_CAMERA", 1));
		SetCamera ();
	}

	private void SetCamera () {
		// Tercih 1 ise dış kamerayı açıyoruz.
		if (PlayerPrefs.GetInt ("GAME_CAMERA", 1) == 1) {
			outsideCam.enabled = true;
			insideCam.enabled = false;
		}
		// Tercih 0 ise iç kamerayı açıyoruz.
		else {
			outsideCam.enabled = false;
			insideCam.enabled = true;
		}
	}

	/// <summary>
	/// Any value other than 1 selects the second scheme and is stored as 2.
	/// </summary>
	private void EnableCarControlCanvas (int value) {
		// value = 1 -> Araç kontrolü TILT
		if (value == 1) {
			firstCarControlCanvas.enabled = true;
			secondCarControlCanvas.enabled = false;
			// Only one input component stays enabled, so the two schemes never steer at the same
			// time.
			steeringWheel.enabled = true;
			accelerationController.enabled = false;
			PlayerPrefs.SetInt ("CAR_CONTROL_UI", 1);
		}
		// value = 2 -> Araç kontrolü 2. SEKİLDE
		else 
		{
			firstCarControlCanvas.enabled = false;
			secondCarControlCanvas.enabled = true;
			steeringWheel.enabled = false;
			accelerationController.enabled = true;
			PlayerPrefs.SetInt ("CAR_CONTROL_UI", 2);
		}
	}

	private void CloseCarControlCanvas () {
		firstCarControlCanvas.enabled = false;
		secondCarControlCanvas.enabled = false;
	}

	public void WatchAd () {
		// Shows the ad, then goes on to the next level once it has closed.
		AdmobInterstitialAd admobInterstitialAd = GameObject.Find ("GameController").GetComponent<AdmobInterstitialAd> ();
		StartCoroutine (admobInterstitialAd.ShowAd (WatchedAd));
	}

	public void WatchedAd () {
		NextLevel ();
	}

	public void WinGame () {
		carController.GameEnd ();
		winCanvas.enabled = true;
		gameEnd = true;
		CloseCarControlCanvas ();
		// Unlocks the following level, e.g. winning scene "3" sets OPEN_LEVEL_4 to 1.
		SetNextLevel (int.Parse(SceneManager.GetActiveScene().name));

		ShowAdController ();

	}

	private void SetNextLevel (int level) {
		// Oyunu kazanan harita numarasına 1 ekliyip level kaydını yapıyoruz.
		PlayerPrefs.SetInt ("OPEN_LEVEL_" + (level + 1), 1);
	}

	public void LoseGame () {
		loseCanvas.enabled = true;
		gameEnd = true;
		CloseCarControlCanvas ();

		ShowAdController ();
	}

	private void ShowAdController () {
		// Her 4 levelde bir reklam gösteriyoruz.
		if (PlayerPrefs.GetInt ("AD_CONTROLLER", 0) == 3) 
		{
			// Needs an object named "GameController" that carries AdmobInterstitialAd in this
			// scene.
			AdmobInterstitialAd admobInterstitialAd = GameObject.Find ("GameController").GetComponent<AdmobInterstitialAd> ();
			StartCoroutine(admobInterstitialAd.ShowAd ());
			// Tekrar 0 yapıyoruz.
			PlayerPrefs.SetInt ("AD_CONTROLLER", 0);
		} 
		// 0, 1, 2 ise 1 arttırarak kaydediyoruz.
		else
		{
			PlayerPrefs.SetInt ("AD_CONTROLLER", PlayerPrefs.GetInt ("AD_CONTROLLER", 0) + 1);
		}
	}

	private void ShowAdWithRestart () {
		// Her 4 levelde bir reklam gösteriyoruz.
		if (PlayerPrefs.GetInt ("AD_CONTROLLER", 0) == 3) 
		{
			AdmobInterstitialAd admobInterstitialAd = GameObject.Find ("GameController").GetComponent<AdmobInterstitialAd> ();
			// On this branch the scene is not reloaded here.
			StartCoroutine(admobInterstitialAd.ShowAdWithRestart ());
			// Tekrar 0 yapıyoruz.
			PlayerPrefs.SetInt ("AD_CONTROLLER", 0);
		} 
		// 0, 1, 2 ise 1 arttırarak kaydediyoruz.
		else
		{
			// LoadScene takes effect on the next frame, so the counter update below still runs.
			SceneManager.LoadScene (SceneManager.GetActiveScene().name);
			PlayerPrefs.SetInt ("AD_CONTROLLER", PlayerPrefs.GetInt ("AD_CONTROLLER", 0) + 1);
		}
	}

	// Gaz tuşuna basıldığı zaman araca 
	// gaz ver.
	public void GasDown () {
		carController.isGas = true;
	}
		
	// Gaz tuşu bırakıldığı zaman gazı 
	// false yap.
	public void GasUp () {
		carController.isGas = false;
	}

	// Fren tuşuna basıldığı zaman araca 
	// fren uygula.
	public void BrakeDown () {
		carController.isBrake = true;
	}
		
	// Fren tuşu bırakıldığı zaman freni 
	// false yap.
	public void BrakeUp () {
		carController.isBrake = false;
	}
}
