// Stand-in for the Unity engine (not the engine itself): colliders and raycasts against box colliders.
// No rigid-body physics is simulated: the host places objects, sets velocities and delivers contacts.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 centerOfMass;
		public float drag;
		public float angularDrag = 0.05f;
		public bool isKinematic;

		/// <summary>Forces move nothing here, as no physics is simulated.</summary>
		public void AddForceAtPosition (Vector3 force, Vector3 position) { }
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>Slab test in the box's own space; a ray that starts inside the box does not hit it.</summary>
		internal bool Hit (Vector3 origin, Vector3 direction, out float distance)
		{
			Vector3 o = transform.InverseTransformPoint (origin) - center;
			Vector3 d = transform.InverseTransformPoint (origin + direction) - center - o;
			float near = 0, far = float.MaxValue;
			bool inside = true;
			distance = 0;
			for (int i = 0; i < 3; i++) {
				float half = size [i] / 2;
				inside &= Math.Abs (o [i]) <= half;
				if (d [i] == 0) {
					if (Math.Abs (o [i]) > half) return false;
					continue;
				}
				float t1 = (-half - o [i]) / d [i], t2 = (half - o [i]) / d [i];
				near = Math.Max (near, Math.Min (t1, t2));
				far = Math.Min (far, Math.Max (t1, t2));
			}
			distance = near;
			return !inside && near <= far;
		}
	}

	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float suspensionDistance = 0.3f;
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;

		/// <summary>Turns per minute of a wheel rolling at its body's forward speed.</summary>
		public float rpm {
			get {
				Rigidbody body = transform.root.gameObject.GetComponent<Rigidbody> ();
				return body == null ? 0 : Vector3.Dot (body.velocity, transform.forward) / (2 * MathF.PI * radius) * 60;
			}
		}

		/// <summary>The ground under the wheel: a downward ray as long as the suspension and the radius.</summary>
		public bool GetGroundHit (out WheelHit hit)
		{
			RaycastHit ray;
			bool grounded = Physics.Raycast (transform.TransformPoint (center), -transform.up, out ray, suspensionDistance + radius);
			hit = new WheelHit { point = ray.point, collider = ray.collider };
			return grounded;
		}
	}

	public struct WheelHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collision (GameObject other) { gameObject = other; }
	}

	public static class Physics
	{
		/// <summary>The nearest box collider of an active object along the ray, within maxDistance.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			direction = direction.normalized;
			foreach (GameObject o in Engine.objects)
				if (!o.destroyed && o.activeInHierarchy)
					foreach (BoxCollider box in o.GetComponents<BoxCollider> ()) {
						float distance;
						if (box.Hit (origin, direction, out distance) && distance <= maxDistance && distance < hitInfo.distance)
							hitInfo = new RaycastHit { point = origin + direction * distance, distance = distance, collider = box };
					}
			return hitInfo.collider != null;
		}
	}
}
