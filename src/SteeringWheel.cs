using UnityEngine;

/// <summary>
/// On-screen steering wheel of the first touch scheme: held by a touch or the mouse button and
/// turned round its centre, it steers the car in proportion; released, it goes back to the centre.
/// </summary>
public class SteeringWheel : MonoBehaviour {
	public CGCarController carController;
	public RectTransform wheel;

	// The wheel's full turn either way, which gives the car's maxSteerAngle.
	public float maximumSteeringAngle = 200f;
	public float wheelReleasedSpeed = 350f;

	private float wheelAngle;
	private float wheelPrevAngle;
	private bool wheelBeingHeld;

	void Update () {
		if (!carController.isMobileInput) {
			return;
		}

		bool pressed = Input.GetMouseButton (0);
		Vector2 pointer = Input.mousePosition;
		if (Input.touchCount > 0) {
			pressed = Input.GetTouch (0).phase != TouchPhase.Ended;
			pointer = Input.GetTouch (0).position;
		}

		// Angle of the pointer round the wheel's centre, clockwise from straight up.
		Vector2 fromCentre = pointer - (Vector2) wheel.position;
		float pointerAngle = Mathf.Atan2 (fromCentre.x, fromCentre.y) * Mathf.Rad2Deg;

		if (!pressed) {
			wheelBeingHeld = false;
			wheelAngle = Mathf.MoveTowards (wheelAngle, 0f, wheelReleasedSpeed * Time.deltaTime);
		} else if (wheelBeingHeld) {
			wheelAngle = Mathf.Clamp (wheelAngle + Mathf.DeltaAngle (wheelPrevAngle, pointerAngle), -maximumSteeringAngle, maximumSteeringAngle);
		} else if (fromCentre.magnitude <= wheel.rect.width / 2) {
			// Only a press on the wheel itself takes hold of it.
			wheelBeingHeld = true;
		}
		wheelPrevAngle = pointerAngle;

		wheel.localRotation = Quaternion.Euler (0f, 0f, -wheelAngle);
		carController.setSteerAngle (wheelAngle / maximumSteeringAngle * carController.maxSteerAngle);
	}
}
