/*
 * Drives a four-wheel car through WheelColliders from keyboard or UI-button input. It also runs
 * engine sound, gearbox, lights, exhaust, wheel meshes and anti-roll forces. Each Update derives
 * speed, rebuilds the gas, brake and reverse flags and steers the front colliders. Only while
 * engineRunning is set does it apply rear torque and run the other systems. Start builds the gear
 * speed table and starts InitSound, which sets engineRunning after the start clip. GameEnd freezes
 * the car and RestartSystem repeats the start sequence. Gear shifts run as coroutines guarded by
 * changingGear.
 */
using UnityEngine;
using System.Collections;

public class CGCarController : MonoBehaviour{
    private Rigidbody rb;

    public bool isMobileInput;
    /// <summary>
    /// Rigidbody speed in metres per second times 3, so 10 m/s reads as 30; the camera scripts read
    /// it as well.
    /// </summary>
    [HideInInspector] public float speed;
    [HideInInspector] public float steerAngle;

    public float maxSpeed = 220;
    public float maxSteerAngle = 40;
    public float engineTorque = 4000f;
    public float engineBrakeTorque = 40000;
    public float minEngineRPM = 2500;
    public float maxEngineRPM = 8000;
    public float antiRoll = 3500f;
    [Header("INFO")]
    public float engineStartingDifference = 1f;
    public int totalGear = 6;

    /// <summary>
    /// The clutch value is kept between these two and is used directly as the engine sound's
    /// volume.
    /// </summary>
    private float minClutch = 0.3f;
    private float maxClutch = 1f;

    public WheelCollider frontLeftWheelCollider;
    public WheelCollider frontRightWheelCollider;
    
    public WheelCollider backLeftWheelCollider;
    public WheelCollider backRightWheelCollider;

    public Transform frontLeftWheel;
    public Transform frontRightWheel;

    public Transform backLeftWheel;
    public Transform backRightWheel;

    public AudioClip engineStartClip;
    public AudioClip engineRunningClip;

    public AudioClip gearShiftClip;
    private AudioSource engineRunningSound;

    /// <summary>
    /// Accumulated spin angle in degrees. One field serves all wheels and is advanced by every
    /// WheelAlignSingle call, four times per frame.
    /// </summary>
    private float rotationValue;
    
    private bool engineRunning;
    private bool isGasInput;
    private bool isBrakeInput;
    private bool isReverse;
    private bool changingGear;
    private bool reversing;
    private bool handBrakeController;

    /// <summary>
    /// Upper speed of each gear by index, filled by InitGearBox; currentGear indexes it.
    /// </summary>
    private float[] gearSpeedLimit;
    private int currentGear;
    private float clutch;

    public bool useBrakeLight;
    public bool useHeadLight;
    public bool useRearLight;

    public Light[] brakeLights;
    public Light[] headLights;
    public Light[] rearLights;

    private float brakeLightFactor;

    public ParticleSystem exhaustGas;

    private ParticleSystem.EmissionModule em;

    // UI Buttons
    [HideInInspector] public bool isGas;
    [HideInInspector] public bool isBrake;

    void Start () {
        rb = GetComponent<Rigidbody> ();
        // Sets the centre of mass to the car's local origin in place of the one Unity derives from
        // the colliders.
        rb.centerOfMass = Vector3.zero;

        InitGearBox();

        isGas = false;
        isBrake = false;

        // Keeps the emission module handle; setting enabled on it switches the exhaust system's
        // emission.
        em = exhaustGas.emission;

        StartCoroutine(InitSound());
    }

    void Update () {
        speed = rb.velocity.magnitude * 3;

        // INPUT SYSTEM
        {
            // The flags are cleared every frame, so gas lasts only while input keeps arriving.
            // isReverse is not cleared and keeps the last chosen direction.
            isGasInput = false;
            isBrakeInput = false;

            if(!isMobileInput) { // Keyboard Input
                if(Input.GetAxis("Vertical") > 0f)
                {
                    setForward();
                }
                if(Input.GetAxis("Vertical") < 0f)
                {
                    // Down input drives backwards under power rather than braking; brakes come
                    // only from the handbrake.
                    setBackward();
                }

                // The handbrake stays on from the frame Space goes down until the frame it comes
                // up, and it overrides gas.
                if(Input.GetKeyDown(KeyCode.Space))
                {
                    handBrakeController = true;
                }
                if(Input.GetKeyUp(KeyCode.Space))
                {
                    handBrakeController = false;
                }

                if(handBrakeController)
                {
                    isGasInput = false;
                    isBrakeInput = true;
                }
                else
                {
                    isBrakeInput = false;
                }

                // The axis runs from -1 to 1, so keyboard steering spans ±20 degrees, inside the
                // ±maxSteerAngle clamp in Steering. In mobile mode, steerAngle comes only from
                // setSteerAngle.
                setSteerAngle(Input.GetAxis("Horizontal") * 20);
            } else {
                if(isGas) {
                    setForward();
                }

                if(isBrake) {
                    setBackward();
                }
            }
        }
        

        // RC CAR CONTROLLER
        Steering(frontLeftWheelCollider);
        // Steering runs even with the engine off, so the front wheels still turn after GameEnd.
        Steering(frontRightWheelCollider);

        if(engineRunning)
        {
            Engine ();
            GearBox();
            SoundController();

            Lights();
            Smoke();

            WheelAlign ();
            AntiRollBars();
        }

        // Drag grows with speed but is capped early: with maxSpeed 220 it reaches 0.1 at speed 22.
        // Angular drag reaches 1 only at maxSpeed, so speed 110 gives 0.5.
        rb.drag = Mathf.Clamp((speed / maxSpeed), 0f, 0.1f);
        rb.angularDrag = Mathf.Clamp((speed / maxSpeed), 0f, 1f);
    }

    public void setSteerAngle(float value)
    {
        steerAngle = value;
    }

    public void setForward()
    {
        isGasInput = true;
        isBrakeInput = false;
        isReverse = false;
    }

    public void setBackward()
    {
        isGasInput = true;
        isBrakeInput = false;
        isReverse = true;
    }

    /// <summary>
    /// Plays the start clip on a new child source and waits its length minus
    /// engineStartingDifference before enabling the engine. It then creates the looping running
    /// sound, which SoundController uses as its volume target.
    /// </summary>
    IEnumerator InitSound()
    {
        createAudioSource(gameObject, "Engine Start Sound", false, true, engineStartClip);

        // On restart after GameEnd this is false again, so the wait repeats.
        if(!engineRunning)
        {
            yield return new WaitForSeconds(engineStartClip.length - engineStartingDifference);

            engineRunning = true;
        }

        // The running source of an earlier start is replaced, not left looping.
        if (engineRunningSound)
            Destroy(engineRunningSound.gameObject);

        engineRunningSound = createAudioSource(gameObject, "Engine Running Sound", true, true, engineRunningClip);
    }

    /// <summary>
    /// Each call adds a new child GameObject, which stays until the caller destroys it.
    /// </summary>
    AudioSource createAudioSource(GameObject parentObject, string name, bool loop, bool playNow, AudioClip audioClip)
    {
        GameObject tempObject = new GameObject(name);

        tempObject.transform.rotation = parentObject.transform.rotation;
        tempObject.transform.position = parentObject.transform.position;

        AudioSource newAudioSource = tempObject.AddComponent<AudioSource>();

        newAudioSource.clip = audioClip;
        newAudioSource.loop = loop;

        if (playNow)
            newAudioSource.Play();

        // Parenting after placing the object at the car's pose keeps the source on the car as it
        // moves.
        tempObject.transform.SetParent(parentObject.transform);

        return tempObject.GetComponent<AudioSource>();
    }

    void Engine()
    {
        // Any local forward speed below 1, including standing still, counts as reversing. GearBox
        // and SoundController read this flag too.
        if (transform.InverseTransformDirection(rb.velocity).z < 1f)
        {
            reversing = true;
        }
        else
        {
            reversing = false;
        }

        float torque = 0f;
 
        if(isGasInput)
        {
            torque = engineTorque;
        }
        
        // Torque is cut above maxSpeed, or above maxSpeed / 5 (44 by default) while the reversing
        // flag is set, which limits backward travel to about that speed.
        if(speed > maxSpeed || (((reversing && (speed > (maxSpeed / 5)) || !engineRunning))))
        {
            torque = 0f;
        }

        // The sign is flipped after the limit check, so the limits apply to forward and backward
        // drive alike.
        if(isReverse)
        {
            torque *= -1f;
        }

        // Only the rear wheels are driven; front torque is never set here.
        backLeftWheelCollider.motorTorque = torque;
        backRightWheelCollider.motorTorque = torque;

        // Brake torque reaches only the rear wheels, and it is released on any frame without brake
        // input.
        if (isBrakeInput)
        {
            backLeftWheelCollider.brakeTorque = engineBrakeTorque;
            backRightWheelCollider.brakeTorque = engineBrakeTorque;
        }
        else
        {
            backLeftWheelCollider.brakeTorque = 0;
            backRightWheelCollider.brakeTorque = 0;
        }
    }

    void Steering(WheelCollider wc)
    {
        wc.steerAngle = Mathf.Clamp(steerAngle, -maxSteerAngle, maxSteerAngle);
    }

    void WheelAlign()
    {
        // Front meshes follow their collider's clamped steer angle; rear meshes use 0.
        WheelAlignSingle(frontLeftWheelCollider, frontLeftWheel, frontLeftWheelCollider.steerAngle);
        WheelAlignSingle(frontRightWheelCollider, frontRightWheel, frontRightWheelCollider.steerAngle);
        
        WheelAlignSingle(backLeftWheelCollider, backLeftWheel, 0f);
        WheelAlignSingle(backRightWheelCollider, backRightWheel, 0f);
    }

    void InitGearBox()
    {
        // Limits rise linearly up to maxSpeed / 1.5. With 220 and 6 gears they are about 24.4,
        // 48.9, 73.3, 97.8, 122.2 and 146.7, so the top limit sits below maxSpeed.
        gearSpeedLimit = new float[totalGear];

        for(int i = 0; i < totalGear; i++)
        {
            gearSpeedLimit[i] = Mathf.Lerp(0, ((maxSpeed / 1.5f)), ((i+1) / ((float) totalGear)));
        }
    }

    void GearBox()
    {
        // ChangeGear keeps currentGear between 0 and totalGear - 1. While a shift is pending, no
        // new shift is judged.
        if(currentGear != totalGear)
        {
            if (!changingGear)
            {
                if (speed > gearSpeedLimit[currentGear])
                {
                    // Going backwards above the current limit drops straight to gear 0; going
                    // forwards, it shifts up unless already in the last gear.
                    if (reversing && currentGear != 0)
                    {
                        StartCoroutine("ChangeGear", 0);
                    }
                    else
                    {
                        if (!reversing && currentGear < totalGear - 1)
                            StartCoroutine("ChangeGear", currentGear + 1);
                    }
                }

                if(currentGear > 0)
                {
                    // Shifts down once speed falls below the previous gear's limit. Limits only
                    // rise, so this and the upshift test cannot both pass in one frame.
                    if (speed < gearSpeedLimit[(currentGear - 1)])
                    {
                        StartCoroutine("ChangeGear", (currentGear - 1));
                    }
                }
            }
        }
    }

    /// <summary>
    /// StartCoroutine runs this up to its first yield at once, so changingGear is already set when
    /// GearBox returns. The new gear takes effect only after the shift clip has finished playing.
    /// </summary>
    IEnumerator ChangeGear(int gear)
    {
        changingGear = true;

        AudioSource gearShiftingSound = createAudioSource(gameObject, "Gear Shifting Sound", false, true, gearShiftClip);
        
        yield return new WaitForSeconds(gearShiftClip.length);

        Destroy(gearShiftingSound.gameObject);
        
        changingGear = false;

        currentGear = gear;
    }

    void SoundController()
    {
        if(!reversing)
        {
            // Forward clutch is the position inside the current gear's speed band, inverted so
            // that it rises with speed. For gear 1, with band 24.4 to 48.9, speed 36.7 gives 12.2
            // / 24.4 = 0.5, which becomes 1.3 - 0.5 = 0.8. It runs from 0.3 at the band's bottom
            // to 1 at 70% of the band.
            float totalGearSpeed = (gearSpeedLimit[currentGear] - getGearSpeedLimitWithNegative());
            float realSpeed = (gearSpeedLimit[currentGear] - speed);

            clutch = (realSpeed / totalGearSpeed);
            clutch = Mathf.Clamp(clutch, minClutch, maxClutch);
            clutch = maxClutch + minClutch - clutch;
        }
        else
        {
            // Backwards, volume follows speed over maxSpeed / 5, so speed 22 gives 0.5, clamped to
            // 0.3–1.
            clutch = (speed / (maxSpeed / 5));
            clutch = Mathf.Clamp(clutch, minClutch, maxClutch);
        }
        
        if(changingGear)
        {
            // The volume drops to the minimum for the whole length of a shift.
            clutch = minClutch;
        }

        if (engineRunning)
        {
            engineRunningSound.volume = clutch;
        }
    }

    /// <summary>
    /// Returns the lower edge of the current gear's band, which is 0 for the first gear.
    /// </summary>
    float getGearSpeedLimitWithNegative()
    {
        float totalGearSpeed;

        if (currentGear == 0)
            totalGearSpeed = 0;
        else
            totalGearSpeed = gearSpeedLimit[(currentGear - 1)];

        return totalGearSpeed;
    }

    void Lights()
    {
        if(isBrakeInput)
        {
            // Brake light intensity eases toward 3 while braking and back toward 0 otherwise, at a
            // rate of 5 per second.
            brakeLightFactor = Mathf.Lerp(brakeLightFactor, 3, Time.deltaTime * 5);
        }
        else
        {
            brakeLightFactor = Mathf.Lerp(brakeLightFactor, 0, Time.deltaTime * 5);
        }
        
        for (int j = 0; j < brakeLights.Length; j++)
        {
            if(useBrakeLight)
            {
                brakeLights[j].intensity = brakeLightFactor;
            }
            else
            {
                // With brake lights off, only enabled is changed; intensity keeps following the
                // factor above.
                brakeLights[j].enabled = false;
            }
        }

        for(int i = 0; i < headLights.Length; i++)
        {
            if(useHeadLight)
            {
                headLights[i].enabled = true;
            }
            else
            {
                headLights[i].enabled = false;
            }
        }

        for (int k = 0; k < rearLights.Length; k++)
        {
            if (useRearLight)
            {
                rearLights[k].enabled = true;
            }
            else
            {
                rearLights[k].enabled = false;
            }
        }
    }

    void Smoke()
    {
        // Exhaust emits only below maxSpeed / 6 (about 36.7 by default) and not while time is
        // stopped.
        if(speed < (maxSpeed / 6))
        {
            if (Time.timeScale != 0)
                em.enabled = true;
        }
        else
        {
            em.enabled = false;
        }
    }

    void WheelAlignSingle(WheelCollider wc, Transform t, float steerAngleValue)
    {
        RaycastHit hit;
        Vector3 wcPos = wc.transform.TransformPoint(wc.center);
        WheelHit wheelHit;

        wc.GetGroundHit(out wheelHit);

        // Casts down from the collider's centre over suspension length plus radius, scaled by the
        // car's height scale. Trigger hits count as misses.
        if (Physics.Raycast(wcPos, -wc.transform.up, out hit, (wc.suspensionDistance + wc.radius) * transform.localScale.y) && !hit.collider.isTrigger)
        {
            if (hit.transform.root != transform)
            {
                // Ground that is not part of this car puts the mesh one radius above the hit
                // point. A hit on the car itself, or no hit, hangs the wheel at full suspension
                // drop.
                t.transform.position = hit.point + wc.transform.up * wc.radius * t.localScale.y;
            }
            else
            {
                t.transform.position = wcPos - wc.transform.up * wc.suspensionDistance * t.localScale.y;
            }
        }
        else
        {
            t.transform.position = wcPos - wc.transform.up * wc.suspensionDistance * t.localScale.y;
        }

        // Adds the collider's rpm, truncated to a whole number, as degrees per second of spin.
        rotationValue += (((int)wc.rpm) * Time.deltaTime);

        // Spin about local X and steer about local Y, both relative to the collider's own
        // rotation.
        t.transform.rotation = wc.transform.rotation * Quaternion.Euler(rotationValue, steerAngleValue, 0);
    }

    void AntiRollBars()
    {
        // Travel is the share of the suspension that is extended: the distance from the wheel
        // centre down to the contact, minus the radius, over suspensionDistance. An airborne wheel
        // counts as fully extended, 1.
        WheelHit hitR, hitL;
        float travelF_R = 1.0f;
        float travelF_L = 1.0f;
        bool groundedF_L = frontLeftWheelCollider.GetGroundHit(out hitL);
        if (groundedF_L)
        {
            travelF_L = (-frontLeftWheelCollider.transform.InverseTransformPoint(hitL.point).y - frontLeftWheelCollider.radius) / frontLeftWheelCollider.suspensionDistance;
        }

        bool groundedF_R = frontRightWheelCollider.GetGroundHit(out hitR);
        if (groundedF_R)
        {
            travelF_R = (-frontRightWheelCollider.transform.InverseTransformPoint(hitR.point).y - frontRightWheelCollider.radius) / frontRightWheelCollider.suspensionDistance;
        }

        // With left travel 0.6, right travel 0.4 and antiRoll 3500, the force is 700: the left
        // wheel is pushed down by 700 and the right up by 700. Forces go only to wheels that touch
        // ground.
        float antiRollForceF = (travelF_L - travelF_R) * antiRoll;

        if (groundedF_L) rb.AddForceAtPosition(frontLeftWheelCollider.transform.up * -antiRollForceF, frontLeftWheelCollider.transform.position);
        if (groundedF_R) rb.AddForceAtPosition(frontRightWheelCollider.transform.up * antiRollForceF, frontRightWheelCollider.transform.position);
        

        WheelHit hit;

        float travelR_R = 1.0f;
        float travelR_L = 1.0f;

        bool groundedR_L = backLeftWheelCollider.GetGroundHit(out hit);

        if (groundedR_L)
        {
            travelR_L = (-backLeftWheelCollider.transform.InverseTransformPoint(hit.point).y - backLeftWheelCollider.radius) / backLeftWheelCollider.suspensionDistance;
        }

        bool groundedR_R = backRightWheelCollider.GetGroundHit(out hit);

        if (groundedR_R)
        {
            travelR_R = (-backRightWheelCollider.transform.InverseTransformPoint(hit.point).y - backRightWheelCollider.radius) / backRightWheelCollider.suspensionDistance;
        }

        // The rear axle repeats the front calculation with its own pair of wheels.
        float antiRollForceR = (travelR_L - travelR_R) * antiRoll;

        if (groundedR_L) rb.AddForceAtPosition(backLeftWheelCollider.transform.up * -antiRollForceR, backLeftWheelCollider.transform.position);
        if (groundedR_R) rb.AddForceAtPosition(backRightWheelCollider.transform.up * antiRollForceR, backRightWheelCollider.transform.position);
    }

    public void GameEnd ()
    {
        // Clearing engineRunning stops Engine and all the other per-frame systems in Update. The
        // infinite brakes and kinematic body then hold the car in place.
        engineRunning = false;
        em.enabled = false;
        engineRunningSound.volume = 0;
        
        backLeftWheelCollider.brakeTorque = Mathf.Infinity;
        backRightWheelCollider.brakeTorque = Mathf.Infinity;

        frontLeftWheelCollider.brakeTorque = Mathf.Infinity;
        frontRightWheelCollider.brakeTorque = Mathf.Infinity;

        isGas = false;
        isBrake = false;

        rb.isKinematic = true;
    }

    public void RestartSystem ()
    {
        // InitSound sets engineRunning again only after the start clip's wait; the brakes below
        // are released at once, before that.
        StartCoroutine(InitSound());

        backLeftWheelCollider.brakeTorque = 0;
        backRightWheelCollider.brakeTorque = 0;

        frontLeftWheelCollider.brakeTorque = 0;
        frontRightWheelCollider.brakeTorque = 0;
    }
}
