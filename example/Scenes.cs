// The host's part of the engine, not the game: the objects each scene holds, made from the game's
// classes and wired as the Unity scenes wire them. Art and sound are blank placeholders.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

	/// <summary>
	/// Runs from SceneManager.LoadPending after Engine.Clear, so each build starts with no objects;
	/// every name but Main Scene builds the same level, so LoadScene("3") and LoadScene("1") give
	/// one layout.
	/// </summary>
	public static void Build (string name) {
		Console.WriteLine ("Loaded scene \"" + name + "\"");
		if (name == "Main Scene") {
			MainScene ();
		} else {
			Level ();
		}
	}

	/// <summary>
	/// Read while a scene is built, so a platform event reaches only scenes built after it.
	/// </summary>
	static bool Mobile {
		get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
	}

	static void MainScene () {
		GameObject controller = new GameObject ("MainMenuGameController");
		// The list comes first, so that its one-time wipe of the prefs runs before the menu opens level 1.
		MainMenuCustomListController list = controller.AddComponent<MainMenuCustomListController> ();
		MainMenuController menu = controller.AddComponent<MainMenuController> ();
		// A build runs at the start of a frame, before any Start, so fields set here are in place
		// when Start runs: AdmobInterstitialAd's Start already requests with this unit id.
		controller.AddComponent<AdmobInterstitialAd> ().adUnitId = "menu-interstitial";

		Add<Canvas> ("Canvas-1");
		Canvas levels = Add<Canvas> ("Canvas-2");
		// Only their names tell the four textures apart.
		menu.carBodyTexture = new[] { "red", "blue", "yellow", "black" }.Select (n => new Texture { name = n }).ToArray ();
		menu.bodyMaterial = new Material { name = "CarBody" };
		menu.levelLockedSet = new Image[5];
		// Five lock images, Lock-1 to Lock-5, all children of Canvas-2.
		for (int i = 0; i < menu.levelLockedSet.Length; i++) {
			menu.levelLockedSet [i] = Add<Image> ("Lock-" + (i + 1), levels.transform);
		}

		GameObject content = new GameObject ("Content", typeof(RectTransform), typeof(GridLayoutGroup));
		content.transform.SetParent (levels.transform);
		((RectTransform) content.transform).rect = new Rect (0, 0, 900, 500);
		// The cell and its children Number, Lock and Time are built once under Canvas-2 and handed
		// to the list along with the content panel, a count of six, three columns and 20 units of
		// spacing each way.
		GameObject cell = new GameObject ("Cell", typeof(RectTransform), typeof(Button));
		cell.transform.SetParent (levels.transform);
		Add<Text> ("Number", cell.transform);
		Add<Image> ("Lock", cell.transform);
		Add<Text> ("Time", cell.transform);
		list.cellCount = 6;
		list.col = 3;
		list.xSpace = 20;
		list.ySpace = 20;
		list.contentPanel = content;
		list.cell = cell;

		// A 60-second clip: Clip makes 2646000 samples at 44100 Hz.
		Add<MainMenuBgMusicController> ("MenuMusic").bgMusic = Clip ("menu-music", 60);
		Add<SendWebController> ("SendWeb");

		Transform car = new GameObject ("ShowcaseCar").transform;
		CGCameraAroundObject orbit = Add<CGCameraAroundObject> ("ShowcaseCamera");
		orbit.gameObject.AddComponent<Camera> ();
		orbit.myObject = car;
		orbit.xSpeed = 10;
		orbit.isMobileInput = Mobile;
		orbit.transform.position = new Vector3 (0, 2, -5);

		CameraAnimationController intro = Add<CameraAnimationController> ("IntroCamera");
		intro.gameObject.AddComponent<Camera> ();
		intro.myCamera = intro.transform;
		intro.isLoop = true;
		intro.loopIndexStart = 1;
		intro.loopIndexEnd = 2;
		// The cones chain end to start: Intro ends at (0, 4, -12), where Left begins; Left ends at
		// (-10, 3, 0), where Right begins; and Right ends where Left begins, so Left and Right, at
		// indexes 1 and 2 as the loop bounds name, join in both directions.
		intro.cones = new[] {
			Cone ("Intro", new Vector3 (0, 20, -40), 0, new Vector3 (0, 4, -12), 0, 2),
			Cone ("Left", new Vector3 (0, 4, -12), 0, new Vector3 (-10, 3, 0), 90, 3),
			Cone ("Right", new Vector3 (-10, 3, 0), 90, new Vector3 (0, 4, -12), 0, 3)
		};
	}

	static void Level () {
		GameObject car = new GameObject ("Car", typeof(Rigidbody));
		// This is the tag the parking zone's WinCollisionDetection is given below.
		car.tag = "Player";
		BoxCollider body = Add<BoxCollider> ("CarBody", car.transform);
		body.center = new Vector3 (0, 0.8f, 0);
		body.size = new Vector3 (2, 1, 4.4f);

		CGCarController carController = car.AddComponent<CGCarController> ();
		carController.isMobileInput = Mobile;
		// Wheels sit 0.9 either side of the centre and 1.4 ahead of or behind it; the out argument
		// fills the controller's mesh field directly.
		carController.frontLeftWheelCollider = Wheel (car, "FrontLeft", -0.9f, 1.4f, out carController.frontLeftWheel);
		carController.frontRightWheelCollider = Wheel (car, "FrontRight", 0.9f, 1.4f, out carController.frontRightWheel);
		carController.backLeftWheelCollider = Wheel (car, "BackLeft", -0.9f, -1.4f, out carController.backLeftWheel);
		carController.backRightWheelCollider = Wheel (car, "BackRight", 0.9f, -1.4f, out carController.backRightWheel);
		carController.engineStartClip = Clip ("engine-start", 2);
		carController.engineRunningClip = Clip ("engine-running", 4);
		carController.gearShiftClip = Clip ("gear-shift", 0.5f);
		carController.useBrakeLight = carController.useHeadLight = carController.useRearLight = true;
		carController.brakeLights = new[] { Add<Light> ("BrakeLight", car.transform) };
		carController.headLights = new[] { Add<Light> ("HeadLight", car.transform) };
		carController.rearLights = new[] { Add<Light> ("RearLight", car.transform) };
		carController.exhaustGas = Add<ParticleSystem> ("Exhaust", car.transform);
		car.AddComponent<CGCrashController> ();
		CGParkingController parking = car.AddComponent<CGParkingController> ();
		// Four ray origins, two at the front (z 2) and two at the back (z -2), each 0.8 to one
		// side and 0.5 up.
		parking.xLeftRaycast = new Vector3 (-0.8f, 0.5f, 2f);
		parking.xRightRaycast = new Vector3 (0.8f, 0.5f, 2f);
		parking.yLeftRaycast = new Vector3 (-0.8f, 0.5f, -2f);
		parking.yRightRaycast = new Vector3 (0.8f, 0.5f, -2f);
		Camera insideCam = Add<Camera> ("InsideCamera", car.transform);
		// The inside camera is a child of the car, so it moves with it.
		insideCam.transform.localPosition = new Vector3 (-0.4f, 1.2f, 0.2f);
		// The car starts away from the spot.
		car.transform.position = new Vector3 (0, 0, -30);

		Camera outsideCam = Add<Camera> ("OutsideCamera");
		// The outside camera is a separate root object that follows the car through
		// CGCameraController.
		outsideCam.gameObject.AddComponent<CGCameraController> ().car = car.transform;

		GameObject controller = new GameObject ("GameController");
		GameMenuController menu = controller.AddComponent<GameMenuController> ();
		controller.AddComponent<AdmobInterstitialAd> ().adUnitId = "level-interstitial";
		menu.carController = carController;
		// The menu gets the car controller and the parking controller gets the menu.
		parking.gameMenuController = menu;
		menu.winCanvas = Add<Canvas> ("WinCanvas");
		menu.loseCanvas = Add<Canvas> ("LoseCanvas");
		menu.pauseCanvas = Add<Canvas> ("PauseCanvas");
		menu.settingsCanvas = Add<Canvas> ("SettingsCanvas");
		// The win, lose, pause and settings canvases start disabled; the two car-control canvases
		// stay on.
		menu.winCanvas.enabled = menu.loseCanvas.enabled = menu.pauseCanvas.enabled = menu.settingsCanvas.enabled = false;
		menu.firstCarControlCanvas = Add<Canvas> ("CarControlCanvas-1");
		menu.secondCarControlCanvas = Add<Canvas> ("CarControlCanvas-2");
		menu.soundImage = Add<Image> ("SoundButton");
		menu.soundOnTexture = new Sprite { name = "sound-on" };
		menu.soundOffTexture = new Sprite { name = "sound-off" };
		menu.outsideCam = outsideCam;
		menu.insideCam = insideCam;

		SteeringWheel steeringWheel = controller.GetComponent<SteeringWheel> ();
		steeringWheel.carController = carController;
		steeringWheel.wheel = (RectTransform) new GameObject ("SteeringWheelImage", typeof(RectTransform), typeof(Image)).transform;
		steeringWheel.wheel.SetParent (menu.firstCarControlCanvas.transform);
		// The wheel's centre is (150, 150) and its rect is 200 wide, so SteeringWheel takes hold
		// only of a press within 100 of the centre: mouse 200 150 down is 50 away and grabs it,
		// while mouse 300 150 down does not.
		steeringWheel.wheel.position = new Vector3 (150, 150, 0);
		steeringWheel.wheel.rect = new Rect (0, 0, 200, 200);
		controller.GetComponent<CGAccelerationController> ().carController = carController;

		// The ground's top face is at y 0: centre -0.5, height 1.
		Box ("Ground", new Vector3 (0, -0.5f, 0), new Vector3 (200, 1, 200));
		// The front and rear control boxes stand 4.2 ahead of and behind the zone centre, just
		// past the zone's 8-unit length, which reaches 4 each way.
		Box ("RaycastFrontControl", new Vector3 (0, 0.5f, 4.2f), new Vector3 (3, 1, 0.4f));
		Box ("RaycastRearControl", new Vector3 (0, 0.5f, -4.2f), new Vector3 (3, 1, 0.4f));
		Box ("_Beton", new Vector3 (10, 0.5f, 0), new Vector3 (2, 1, 2));
		// The wall is the one box tagged Barrier.
		Box ("Wall", new Vector3 (-10, 1, 0), new Vector3 (1, 2, 20)).gameObject.tag = "Barrier";
		// A 4 by 2 by 8 trigger at the origin, 30 units along z from the car's start; its
		// WinCollisionDetection watches for the Player tag.
		BoxCollider zone = Box ("ParkingZone", new Vector3 (0, 1, 0), new Vector3 (4, 2, 8));
		zone.isTrigger = true;
		zone.gameObject.AddComponent<WinCollisionDetection> ().collisionTag = "Player";
	}

	static T Add<T> (string name, Transform parent = null) where T : Component {
		GameObject o = new GameObject (name);
		o.transform.SetParent (parent);
		return o.AddComponent<T> ();
	}

	static AudioClip Clip (string name, float seconds) {
		// Mono at 44100 Hz; the sample count is truncated, and AudioClip.length divides it back,
		// so 0.5 s gives 22050 samples and a length of 0.5.
		return AudioClip.Create (name, (int) (seconds * 44100), 1, 44100, false);
	}

	static Cone Cone (string clipName, Vector3 start, float startYaw, Vector3 end, float endYaw, float time) {
		Transform startPoint = new GameObject (clipName + "-Start").transform;
		startPoint.position = start;
		startPoint.rotation = Quaternion.Euler (0, startYaw, 0);
		Transform endPoint = new GameObject (clipName + "-End").transform;
		endPoint.position = end;
		endPoint.rotation = Quaternion.Euler (0, endYaw, 0);
		// The start and end points are new root objects turned only about y.
		return new Cone { clipName = clipName, startPoint = startPoint, endPoint = endPoint, animationTime = time };
	}

	static WheelCollider Wheel (GameObject car, string name, float x, float z, out Transform mesh) {
		WheelCollider wheel = Add<WheelCollider> (name + "Wheel", car.transform);
		// The collider is a child at (x, 0.4, z) in the car's space; the mesh is a separate empty
		// child.
		wheel.transform.localPosition = new Vector3 (x, 0.4f, z);
		wheel.radius = 0.35f;
		wheel.suspensionDistance = 0.2f;
		mesh = new GameObject (name + "WheelMesh").transform;
		mesh.SetParent (car.transform);
		return wheel;
	}

	static BoxCollider Box (string name, Vector3 position, Vector3 size) {
		// Boxes are root objects, so the position is in world space.
		BoxCollider box = Add<BoxCollider> (name);
		box.transform.position = position;
		box.size = size;
		return box;
	}
}
