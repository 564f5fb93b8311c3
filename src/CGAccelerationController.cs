using UnityEngine;

/// <summary>
/// Tilt steering of the second touch scheme: the device's sideways tilt steers the car in
/// proportion, a full tilt giving maxSteerAngle.
/// </summary>
public class CGAccelerationController : MonoBehaviour {
    public CGCarController carController;

    void Update () {
        if (carController.isMobileInput) {
            carController.setSteerAngle(Input.acceleration.x * carController.maxSteerAngle);
        }
    }
}
