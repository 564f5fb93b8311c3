// Stand-in for the Unity engine (not the engine itself): objects, components and the transform
// hierarchy, with only the members the game calls. The host (example/) builds the scenes.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// Unity reports a destroyed object as false, as it does a missing one.
		public static implicit operator bool (Object o) { return o != null && !o.destroyed; }

		/// <summary>
		/// Gives the bare name; Unity's Object.ToString appends the type in parentheses after the
		/// name.
		/// </summary>
		public override string ToString () { return name; }

		/// <summary>Clones the object with its children and components; references inside the copied
		/// hierarchy point at the copies.</summary>
		public static GameObject Instantiate (GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = original.Copy (map);
			copy.name = original.name + "(Clone)";
			foreach (Object o in map.Values)
				for (Type t = o.GetType (); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue (o);
						// References to objects inside the copy are pointed at their copies; a
						// UnityEvent field gets a new empty event, so listeners set in the
						// inspector are lost, while a Unity clone keeps those persistent
						// listeners.
						if (v is Object && map.ContainsKey ((Object) v)) f.SetValue (o, map [(Object) v]);
						else if (v is Events.UnityEvent) f.SetValue (o, new Events.UnityEvent ());
					}
			return copy;
		}

		/// <summary>
		/// Takes effect at once: the flag is set and the object leaves its parent and component
		/// list straight away, whereas Unity defers destruction until after the current Update
		/// loop.
		/// </summary>
		public static void Destroy (Object obj)
		{
			obj.destroyed = true;
			GameObject go = obj as GameObject;
			if (go != null) {
				go.transform.SetParent (null);
				go.DestroyTree ();
			} else {
				((Component) obj).gameObject.components.Remove ((Component) obj);
			}
		}

		internal Object Clone () { return (Object) MemberwiseClone (); }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			transform = Array.IndexOf (components, typeof(RectTransform)) >= 0 ? new RectTransform () : new Transform ();
			transform.gameObject = this;
			Engine.objects.Add (this);
			foreach (Type t in components)
				if (t != typeof(RectTransform)) AddComponent (t);
		}

		public GameObject () : this ("New Game Object") { }

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Only stores the flag; Unity would also call OnEnable or OnDisable on the object's
		/// scripts, which nothing here does.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }

		public T AddComponent<T> () where T : Component { return (T) AddComponent (typeof(T)); }

		public Component AddComponent (Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes (typeof(RequireComponent), true))
				foreach (Type needed in r.types)
					if (GetComponent (needed) == null) AddComponent (needed);
			Component c = (Component) Activator.CreateInstance (type);
			Attach (c);
			return c;
		}

		void Attach (Component c)
		{
			c.gameObject = this;
			components.Add (c);
			if (c is Behaviour) Engine.behaviours.Add ((Behaviour) c);
		}

		public T GetComponent<T> () { return (T) (object) GetComponent (typeof(T)); }

		public Component GetComponent (Type type)
		{
			return type.IsInstanceOfType (transform) ? transform : components.Find (type.IsInstanceOfType);
		}

		public T[] GetComponents<T> () { return new Component[] { transform }.Concat (components).OfType<T> ().ToArray (); }

		public static GameObject Find (string name)
		{
			return Engine.objects.Find (o => !o.destroyed && o.activeInHierarchy && o.name == name);
		}

		/// <summary>Calls the named method on every script of this object, as Unity delivers collisions.</summary>
		public void SendMessage (string methodName, object value)
		{
			foreach (Component c in components.ToArray ()) {
				MethodInfo m = c.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// Components without the method get no call and nothing is reported; Unity's
				// SendMessage by default reports an error when no script receives the message.
				if (m != null) Engine.Invoke (m, c, new[] { value });
			}
		}

		internal GameObject Copy (Dictionary<Object, Object> map)
		{
			// MemberwiseClone copies every field, private and non-serialized ones included, where
			// Unity's Instantiate copies only serialized fields.
			GameObject go = (GameObject) Clone ();
			map [this] = go;
			Engine.objects.Add (go);
			go.components = new List<Component> ();
			go.transform = (Transform) transform.Clone ();
			go.transform.gameObject = go;
			go.transform.children = new List<Transform> ();
			go.transform.parentTransform = null;
			map [transform] = go.transform;
			foreach (Component c in components) {
				Component copy = (Component) c.Clone ();
				map [c] = copy;
				if (copy is Behaviour) ((Behaviour) copy).started = false;
				go.Attach (copy);
			}
			foreach (Transform child in transform.children) {
				GameObject childCopy = child.gameObject.Copy (map);
				childCopy.transform.parentTransform = go.transform;
				go.transform.children.Add (childCopy.transform);
			}
			return go;
		}

		internal void DestroyTree ()
		{
			destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			foreach (Transform child in transform.children) child.gameObject.DestroyTree ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public override string ToString () { return gameObject.name; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine); }

		public Coroutine StartCoroutine (string methodName, object value = null)
		{
			MethodInfo m = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return StartCoroutine ((IEnumerator) m.Invoke (this, m.GetParameters ().Length == 0 ? null : new[] { value }));
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();

		public Transform parent { get { return parentTransform; } }
		public Transform root { get { return parent == null ? this : parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint (localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value.x, value.y, value.z); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint (Vector3 point)
		{
			Vector3 p = localRotation * Vector3.Scale (localScale, point) + localPosition;
			return parent == null ? p : parent.TransformPoint (p);
		}

		public Vector3 InverseTransformPoint (Vector3 point)
		{
			Vector3 p = Quaternion.Inverse (localRotation) * ((parent == null ? point : parent.InverseTransformPoint (point)) - localPosition);
			return new Vector3 (p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }
		public Vector3 InverseTransformDirection (Vector3 direction) { return Quaternion.Inverse (rotation) * direction; }

		/// <summary>Keeps the world position and rotation, as Unity does by default.</summary>
		public void SetParent (Transform newParent)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			if (parent != null) parent.children.Remove (this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add (this);
			position = p;
			rotation = r;
		}

		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt (Transform target) { LookAt (target.position); }
		public void LookAt (Vector3 worldPosition) { rotation = Quaternion.LookRotation (worldPosition - position); }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal Type[] types;
		public RequireComponent (Type type) { types = new[] { type }; }
		public RequireComponent (Type type, Type type2) { types = new[] { type, type2 }; }
	}

	public class HideInInspector : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
	public class SpaceAttribute : Attribute { public SpaceAttribute (float height) { } }
}
