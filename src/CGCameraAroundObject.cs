/*
 * Orbits this camera horizontally around a pivot that is taken from myObject once, in Start, using
 * either touch drags or left-mouse drags. Start puts the camera distance along world X from the
 * object and heightFromCenter above it, then aims at it. Each Update turns the horizontal drag
 * into a turn about the world up axis through that pivot.
 */
using UnityEngine;

public class CGCameraAroundObject : MonoBehaviour {
    public Transform myObject;
    public float distance = 5f;
    public float heightFromCenter = 2f;
    public bool isMobileInput = true;
    public float xSpeed;
    private float x;
    private Vector3 prevInputPosition;
    private Vector3 positionPoint;

    void Start () {
        // Because the pivot is stored once, the camera keeps circling this point even if myObject
        // moves later.
        positionPoint = myObject.transform.position;
        transform.position = new Vector3(myObject.position.x + distance, myObject.position.y + heightFromCenter, transform.position.z);
        transform.LookAt(myObject);
    }

    void Update () {
        if(isMobileInput) { // Mobile Input
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Moved)
                {
                    x = Input.GetTouch(i).deltaPosition.x;
                    transform.RotateAround(positionPoint, Vector3.up, Time.deltaTime * x * xSpeed);
				}
			}
        } else {
            if (Input.GetMouseButton(0))
            {
                x = Input.mousePosition.x - prevInputPosition.x;
                transform.RotateAround(positionPoint, Vector3.up, Time.deltaTime * x * xSpeed);
            }
            
            // This is refreshed every frame, even with the button up, so the first pressed frame
            // measures only one frame of movement.
            prevInputPosition = Input.mousePosition;
        }
    }
}
