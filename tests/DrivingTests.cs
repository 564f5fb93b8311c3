/*
 * Drives the car level with scripted input and checks what the car scripts set in response: wheel
 * torques and steer angles, the brake light, the exhaust, the gear and the cameras. Each test
 * replays command strings through Run or StartLevel of the Scene base, then reads named objects
 * back through Get and GameObject.Find.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class DrivingTests : Scene {
	static WheelCollider Wheel (string name) { return Get<WheelCollider> (name + "Wheel"); }

	/// <summary>
	/// Counts only direct children of Car with exactly this name, so two live sound objects of one
	/// name count as 2.
	/// </summary>
	static int CarChildren (string name) {
		Transform car = GameObject.Find ("Car").transform;
		return Enumerable.Range (0, car.childCount).Count (i => car.GetChild (i).gameObject.name == name);
	}

	static int Gear () {
		// currentGear is not public, so it is read by reflection; renaming that field or changing
		// it from int breaks this at run time.
		return (int) typeof(CGCarController).GetField ("currentGear", BindingFlags.Instance | BindingFlags.NonPublic).GetValue (Get<CGCarController> ("Car"));
	}

	[Fact]
	public void KeyboardDrivesTheRearWheelsOnceTheEngineRuns () {
		Run ("click MainMenuGameController LevelSelect 1", "axis Vertical 1", "frames 30");
		// After 30 frames of full throttle the wheels still get no torque, and by frame 70 they
		// get 4000, so the torque waits for something that happens between those frames.
		Assert.Equal (0, Wheel ("BackLeft").motorTorque);
		Run ("frames 40");
		Assert.Equal (4000, Wheel ("BackLeft").motorTorque);
		Assert.Equal (4000, Wheel ("BackRight").motorTorque);
		Assert.True (Get<ParticleSystem> ("Exhaust").emission.enabled);
		Assert.Equal (0.35f, GameObject.Find ("BackLeftWheelMesh").transform.position.y, 3);

		Run ("axis Horizontal -1", "key Space down", "frames 10");
		Assert.Equal (0, Wheel ("BackLeft").motorTorque);
		Assert.Equal (40000, Wheel ("BackLeft").brakeTorque);
		Assert.True (Get<Light> ("BrakeLight").intensity > 1);
		Assert.Equal (-20, Wheel ("FrontLeft").steerAngle);
		Run ("key Space up", "frames 1");
		Assert.Equal (0, Wheel ("BackLeft").brakeTorque);
	}

	[Fact]
	public void GearboxShiftsAfterTheShiftSound () {
		StartLevel ("axis Vertical 1");
		// At speed 10 the shift sound is already a child of the car after 20 frames while the gear
		// is still 0; the gear changes only 15 frames later, and dropping to speed 5 brings it
		// back to 0 with the sound object gone.
		Run ("speed Car 10", "frames 20");
		Assert.Equal (0, Gear ());
		Assert.Equal (1, CarChildren ("Gear Shifting Sound"));
		Run ("frames 15");
		Assert.Equal (1, Gear ());
		Run ("speed Car 5", "frames 40");
		Assert.Equal (0, Gear ());
		Assert.Equal (0, CarChildren ("Gear Shifting Sound"));
	}

	[Fact]
	public void ReverseTorqueIsCutAboveAFifthOfMaxSpeed () {
		StartLevel ("axis Vertical -1");
		// Full reverse input gives -4000 at speed -5 but 0 at speed -20, so the cut-off lies
		// between those two reverse speeds.
		Run ("speed Car -5", "frames 1");
		Assert.Equal (-4000, Wheel ("BackLeft").motorTorque);
		Run ("speed Car -20", "frames 1");
		Assert.Equal (0, Wheel ("BackLeft").motorTorque);
	}

	[Fact]
	public void TouchGasAndSteeringWheelDriveTheCar () {
		StartLevel ("platform Android");
		Run ("click GameController GasDown", "touch 150 240", "frames 1", "touch 240 150", "frames 2");
		Assert.Equal (4000, Wheel ("BackLeft").motorTorque);
		Assert.Equal (18, Wheel ("FrontLeft").steerAngle, 3);
		Run ("touch end", "click GameController GasUp", "frames 60");
		Assert.Equal (0, Wheel ("FrontLeft").steerAngle);
		Assert.Equal (0, Wheel ("BackLeft").motorTorque);

		Run ("touch 300 300", "frames 1", "touch 400 300", "frames 2");
		Assert.Equal (0, Wheel ("FrontLeft").steerAngle);
	}

	[Fact]
	public void TiltSteersInTheSecondSchemeWhichIsKept () {
		StartLevel ("platform Android");
		Run ("click GameController TopBarSettings", "click GameController CarControlSelected 2", "tilt 0.5", "frames 2");
		Assert.Equal (20, Wheel ("FrontLeft").steerAngle);
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (2, PlayerPrefs.GetInt ("CAR_CONTROL_UI"));
		Run ("touch 150 240", "frames 1", "touch 240 150", "frames 2");
		Assert.Equal (20, Wheel ("FrontLeft").steerAngle);

		Run ("click GameController TopBarPause", "click GameController TopBarPause");
		Assert.True (Get<Canvas> ("CarControlCanvas-2").enabled);
		Assert.False (Get<Canvas> ("CarControlCanvas-1").enabled);
		Run ("click GameController Restart", "frames 1");
		Assert.True (Get<CGAccelerationController> ("GameController").enabled);
		Assert.False (Get<SteeringWheel> ("GameController").enabled);
	}

	[Fact]
	public void ChaseCameraWidensWithSpeedAndTurnsRoundInFastReverse () {
		StartLevel ();
		Run ("speed Car 10", "frames 1");
		Assert.Equal (56, Get<Camera> ("OutsideCamera").fieldOfView, 3);
		Assert.True (GameObject.Find ("OutsideCamera").transform.position.z < -30);
		Run ("speed Car -10", "frames 120");
		Assert.True (GameObject.Find ("OutsideCamera").transform.position.z > -30);
	}

	[Fact]
	public void RestartSystemReleasesTheBrakesAndStartsTheEngineSound () {
		StartLevel ();
		// The crash sets brake torque to infinity; RestartSystem clears it on the wheels and adds
		// a second Engine Start Sound child alongside the first.
		Run ("hit Car _Beton");
		Assert.Equal (Mathf.Infinity, Wheel ("FrontLeft").brakeTorque);
		Run ("click Car RestartSystem");
		Assert.Equal (0, Wheel ("FrontLeft").brakeTorque);
		Assert.Equal (0, Wheel ("BackRight").brakeTorque);
		Assert.Equal (2, CarChildren ("Engine Start Sound"));
	}
}
