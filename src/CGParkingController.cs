/*
 * Detects a finished park by casting four rays every frame until the game ends. Two start at the x
 * offsets and point forward, and two start at the y offsets and point backward. A forward ray
 * passes when its nearest hit outside this car is named RaycastFrontControl, a backward one when
 * it is named RaycastRearControl. When all four pass in the same frame it latches
 * gameEndController and calls WinGame once.
 */
using UnityEngine;

public class CGParkingController : MonoBehaviour {
    public GameMenuController gameMenuController;

    public float raycastLenght = 15f;

    [Space(20)]
    public Vector3 xLeftRaycast = Vector3.zero;
    public Vector3 xRightRaycast = Vector3.zero;

    public Vector3 yLeftRaycast = Vector3.zero;
    public Vector3 yRightRaycast = Vector3.zero;

    private bool frontLeft;
    private bool frontRight;

    private bool rearLeft;
    private bool rearRight;

    private bool gameEndController;

    void Start () {
        
    }

    void Update () {
        if(!gameEndController)
        {
            RaycastSystem();
        }
    }

    void RaycastSystem ()
    {
        RaycastHit hit;
		Vector3 forwardRaycast = transform.TransformDirection (Vector3.forward);

        Vector3 frontLeftRaycast = transform.TransformPoint(xLeftRaycast);
		Vector3 frontRightRaycast = transform.TransformPoint (xRightRaycast);

		Vector3 rearLeftRaycast = transform.TransformPoint(yLeftRaycast);
		Vector3 rearRightRaycast = transform.TransformPoint(yRightRaycast);
		
        Debug.DrawRay(frontLeftRaycast, forwardRaycast * raycastLenght, Color.blue);
        Debug.DrawRay(frontRightRaycast, forwardRaycast * raycastLenght, Color.blue);

        Debug.DrawRay(rearLeftRaycast, -forwardRaycast * raycastLenght, Color.green);
        Debug.DrawRay(rearRightRaycast, -forwardRaycast * raycastLenght, Color.green);

        // A ray that hits nothing this frame clears its flag.
        frontLeft = frontRight = rearLeft = rearRight = false;

        // Front Raycast System
        if (Physics.Raycast (frontLeftRaycast, forwardRaycast, out hit, raycastLenght) && hit.transform.root != transform) {
			// Only the nearest hit along each ray is checked, so any closer object hides the
			// marker. A nearest hit on this car's own hierarchy fails the condition and leaves the
			// flag false.
			if (hit.collider.gameObject.name.CompareTo ("RaycastFrontControl") == 0) {
				frontLeft = true;
			} else {
				frontLeft = false;
			}
		}

		if (Physics.Raycast (frontRightRaycast, forwardRaycast, out hit, raycastLenght) && hit.transform.root != transform) {
			if (hit.collider.gameObject.name.CompareTo ("RaycastFrontControl") == 0) {
				frontRight = true;
			} else {
				frontRight = false;
			}
		}

        // Rear Raycast System
		if (Physics.Raycast (rearLeftRaycast, -forwardRaycast, out hit, raycastLenght) && hit.transform.root != transform) {
			if (hit.collider.gameObject.name.CompareTo ("RaycastRearControl") == 0) {
				rearLeft = true;
			} else {
				rearLeft = false;
			}
		}

		if (Physics.Raycast (rearRightRaycast, -forwardRaycast, out hit, raycastLenght) && hit.transform.root != transform) {
			if (hit.collider.gameObject.name.CompareTo ("RaycastRearControl") == 0) {
				rearRight = true;
			} else {
				rearRight = false;
			}
		}

        // All four flags are rebuilt each frame, so the car must cover all the markers at once.
        if(frontLeft && frontRight && rearLeft && rearRight)
        {
            // Latching stops Update from casting again, so WinGame is called only once.
            gameEndController = true;
            gameMenuController.WinGame();
        }
    }
}
