/*
 * Makes a follow camera trail a car from behind. Update eases a roll angle from the car's sideways
 * velocity and widens the field of view with speed. LateUpdate then eases yaw and height toward a
 * spot distance behind the car. It swings to the front when the car reverses fast, looks at a
 * point height above the car and applies the roll clamped to ±10 degrees. Start needs a Rigidbody
 * and a CGCarController on car.
 */
using UnityEngine;

public class CGCameraController : MonoBehaviour {
    public Transform car;
    private Rigidbody rb;
    private Camera cam;
    private CGCarController carController;
    public float minFieldOfView = 50f;
    public float maxFieldOfView = 70f;
    public float height = 2f;
    public float distance = 5f;
    
    private float tiltAngle;

    void Start () {
        rb = car.GetComponent<Rigidbody>();
        cam = GetComponent<Camera> ();
        carController = car.GetComponent<CGCarController>();

        if (!carController)
        {
            Debug.Log("CGCarController Script Not Found On Car");
            return;
        }
    }

    void Update () {
        // Uses the negated local sideways velocity, clamped to ±35, and eases toward it at a rate
        // of 2 per second.
        tiltAngle = Mathf.Lerp(tiltAngle, Mathf.Clamp(-car.InverseTransformDirection(rb.velocity).x, -35f, 35f), Time.deltaTime * 2);
        
        // Lerp clamps its factor, so speed 50 gives 60 with the defaults and any speed of 100 or
        // more gives maxFieldOfView.
        cam.fieldOfView = Mathf.Lerp(minFieldOfView, maxFieldOfView, carController.speed / 100);
    }

    void LateUpdate () {
        float speed = carController.speed;
        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        float wantedRotationAngle = car.eulerAngles.y;
        float wantedHeight = car.position.y + height;

        // Turn rate grows with speed: speed 20 gives 1.5, and 40 or more gives the full 3.
        float rotationSpeed = Mathf.LerpAngle(0f, 3f, speed / 40);
        
        // speed is never negative, so the product is negative only when moving backwards. Speed 6
        // at a local z of -2 gives -12, which puts the camera in front of the car.
        if (speed * rb.transform.InverseTransformDirection(rb.velocity).z < -10f)
        {
            wantedRotationAngle += 180f;
        }

        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationSpeed * Time.deltaTime);

        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, Time.deltaTime * 2);

        Quaternion currentRotation = Quaternion.Euler(0f, currentRotationAngle, 0f);

        transform.position = car.position;

        transform.position -= currentRotation * Vector3.forward * distance;

        // Height is applied after the offset so that it eases on its own instead of snapping to
        // the car.
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
        
        transform.LookAt(new Vector3(car.position.x, car.position.y + height, car.position.z));
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, Mathf.Clamp(tiltAngle, -10f, 10f));
    }
}
