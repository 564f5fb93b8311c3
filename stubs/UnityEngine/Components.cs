// Stand-in for the Unity engine (not the engine itself): sound, lights, particles, cameras, legacy
// animation, materials and the UI, with only the members the game calls. Nothing is drawn or heard.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;

		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float) lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying;
		/// <summary>
		/// Play only sets isPlaying, and nothing clears it; in Unity it turns false when a
		/// non-looping clip ends.
		/// </summary>
		public void Play () { isPlaying = true; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class ParticleSystem : Component
	{
		bool emissionEnabled = true;

		public EmissionModule emission { get { return new EmissionModule { system = this }; } }

		public struct EmissionModule
		{
			internal ParticleSystem system;
			public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
			public override string ToString () { return "enabled " + enabled; }
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}

	public class Texture : Object { }
	public class Sprite : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
	}

	/// <summary>EaseInOut's two keys with flat tangents: a smoothstep between them, held outside.</summary>
	public class AnimationCurve
	{
		internal float timeStart, valueStart, timeEnd, valueEnd;

		public static AnimationCurve EaseInOut (float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve { timeStart = timeStart, valueStart = valueStart, timeEnd = timeEnd, valueEnd = valueEnd };
		}

		public float Evaluate (float time)
		{
			float s = timeEnd <= timeStart ? 1 : Mathf.Clamp01 ((time - timeStart) / (timeEnd - timeStart));
			return valueStart + (valueEnd - valueStart) * s * s * (3 - 2 * s);
		}
	}

	public class AnimationClip : Object
	{
		public bool legacy;
		internal Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve> ();

		public float length { get { return curves.Count == 0 ? 0 : curves.Values.Max (c => c.timeEnd); } }

		/// <summary>
		/// Unlike Unity, relativePath and type are ignored: curves are keyed by property name alone
		/// and drive this object's own transform.
		/// </summary>
		public void SetCurve (string relativePath, Type type, string propertyName, AnimationCurve curve) { curves [propertyName] = curve; }
	}

	/// <summary>Legacy animation: the playing clip is sampled each frame, on scaled time, into the
	/// transform's localPosition and localRotation; it stops at its end.</summary>
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip> ();
		AnimationClip playing;
		float time;

		public void AddClip (AnimationClip clip, string newName) { clips [newName] = clip; }

		public bool Play (string animation)
		{
			// An unknown clip name throws KeyNotFoundException here, where Unity's Play returns
			// false.
			playing = clips [animation];
			time = 0;
			return true;
		}

		void Update ()
		{
			if (playing == null) return;
			time = Math.Min (time + Time.deltaTime, playing.length);
			Vector3 p = transform.localPosition;
			Quaternion r = transform.localRotation;
			foreach (KeyValuePair<string, AnimationCurve> curve in playing.curves) {
				string[] property = curve.Key.Split ('.');
				int axis = "xyzw".IndexOf (property [1]);
				if (property [0] == "localPosition") p [axis] = curve.Value.Evaluate (time);
				else r [axis] = curve.Value.Evaluate (time);
			}
			transform.localPosition = p;
			transform.localRotation = r;
			if (time >= playing.length) playing = null;
		}
	}

	public class Canvas : Behaviour { }

	/// <summary>rect is set by the host; nothing is laid out.</summary>
	public class RectTransform : Transform
	{
		public Rect rect;
		public Vector2 sizeDelta;
		public Vector2 offsetMin;
		public Vector2 offsetMax;
	}

	public enum TextAnchor { UpperLeft, UpperCenter }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction> ();
		public void AddListener (UnityAction call) { calls.Add (call); }
		public void Invoke () { foreach (UnityAction call in calls.ToArray ()) call (); }
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Text : Behaviour
	{
		public string text;
	}

	public class Button : Behaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent ();
	}

	public class GridLayoutGroup : Behaviour
	{
		public Vector2 spacing;
		public Vector2 cellSize;
		public TextAnchor childAlignment;
	}
}
