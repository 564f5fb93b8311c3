/*
 * Moves a camera through legacy Animation clips built at runtime, one per Cone entry. Each clip
 * eases the camera from the entry's startPoint to its endPoint over animationTime. Start resets
 * the time scale, gets or adds an Animation on the camera and starts CameraAsync. CameraAsync
 * plays the entries in array order, waiting each clip's length before the next. With isLoop set,
 * it then replays entries loopIndexStart through loopIndexEnd, inclusive, forever.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Cone {
    public string clipName;
    public Transform startPoint;
    public Transform endPoint;
    public float animationTime;
}

public class CameraAnimationController : MonoBehaviour {
    public Transform myCamera;
    public bool isLoop;
    public int loopIndexStart = 0;
    public int loopIndexEnd = 1;

    public Cone[] cones;

    private Animation anim;
    
    void Start () {
		// WaitForSeconds counts scaled time, so the sequence can advance only with a nonzero time
		// scale.
		Time.timeScale = 1;

		if (myCamera.GetComponent<Animation>()) {
	        anim = myCamera.GetComponent<Animation> ();
		} else {
			anim = myCamera.gameObject.AddComponent<Animation> ();
		}

        StartCoroutine("CameraAsync");
    }

    IEnumerator CameraAsync ()
    {
        float time = 0f;

        for(int i = 0; i < cones.Length; i++) {
            time = CreateAnim(cones[i].clipName, cones[i].startPoint, cones[i].animationTime, cones[i].endPoint);

            yield return new WaitForSeconds(time);
        }

        if(isLoop) {
            while (true) {
                // Both loop bounds are inclusive and must be valid indices into cones; entry 0 to
                // 1 plays two moves per cycle.
                for(int i = loopIndexStart; i <= loopIndexEnd; i++) {
                    time = CreateAnim(cones[i].clipName, cones[i].startPoint, cones[i].animationTime, cones[i].endPoint);

                    yield return new WaitForSeconds(time);
                }
            }
        }
    }

    /// <summary>
    /// A clip must be marked legacy to play through the Animation component.
    /// </summary>
    float CreateAnim (string clipName, Transform startPoint, float animationTime, Transform endPoint)
    {
        AnimationClip c = new AnimationClip ();

        c.legacy = true;

        // The curves take the points' world positions and rotations but write them to the camera's
        // local position and rotation.
        c.SetCurve(string.Empty, typeof(Transform), "localPosition.x", AnimationCurve.EaseInOut(0f, startPoint.position.x, animationTime, endPoint.position.x));
        c.SetCurve (string.Empty, typeof(Transform), "localPosition.y", AnimationCurve.EaseInOut(0f, startPoint.position.y, animationTime, endPoint.position.y));
        c.SetCurve (string.Empty, typeof(Transform), "localPosition.z", AnimationCurve.EaseInOut(0f, startPoint.position.z, animationTime, endPoint.position.z));

        // Each quaternion component is eased separately between the two end rotations.
        c.SetCurve (string.Empty, typeof(Transform), "localRotation.x", AnimationCurve.EaseInOut(0f, startPoint.rotation.x, animationTime, endPoint.rotation.x));
        c.SetCurve (string.Empty, typeof(Transform), "localRotation.y", AnimationCurve.EaseInOut(0f, startPoint.rotation.y, animationTime, endPoint.rotation.y));
        c.SetCurve (string.Empty, typeof(Transform), "localRotation.z", AnimationCurve.EaseInOut(0f, startPoint.rotation.z, animationTime, endPoint.rotation.z));
        c.SetCurve (string.Empty, typeof(Transform), "localRotation.w", AnimationCurve.EaseInOut(0f, startPoint.rotation.w, animationTime, endPoint.rotation.w));

        anim.AddClip (c, clipName);
        anim.Play (clipName);

        // The clip's length is its last key time, animationTime, so an entry of 3 makes
        // CameraAsync wait 3 seconds.
        return c.length;
    }
}
