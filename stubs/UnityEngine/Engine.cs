// Stand-in for the Unity engine (not the engine itself): the frame loop, coroutines, time, input,
// PlayerPrefs in memory, scene loads and WWW. Engine is the host's handle on it and not a Unity class.
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Behaviour> behaviours = new List<Behaviour> ();
		static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static int frameCount;
		public static bool quit;

		/// <summary>Back to the state of a new program: no objects, no prefs, no input, default platform.</summary>
		public static void Reset ()
		{
			Clear ();
			SceneManager.LoadScene (null);
			PlayerPrefs.DeleteAll ();
			Input.Reset ();
			Time.timeScale = 1;
			AudioListener.volume = 1;
			Application.platform = RuntimePlatform.LinuxPlayer;
			quit = false;
		}

		internal static void Clear ()
		{
			foreach (GameObject o in objects) o.DestroyTree ();
			objects.Clear ();
			behaviours.Clear ();
			coroutines.Clear ();
		}

		/// <summary>One frame at 60 per second: a pending scene load, Start, Update, coroutines, LateUpdate.</summary>
		public static void Frame ()
		{
			SceneManager.LoadPending ();
			frameCount++;
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			foreach (Behaviour b in Live ())
				if (!b.started) {
					b.started = true;
					Call (b, "Start");
				}
			// Only Start, Update, coroutines and LateUpdate run; unlike Unity, no FixedUpdate is
			// called and there is no physics step, so contacts come only from the host's hit and
			// exit events.
			foreach (Behaviour b in Live ()) Call (b, "Update");
			foreach (Coroutine c in coroutines.ToArray ()) c.Step ();
			foreach (Behaviour b in Live ()) Call (b, "LateUpdate");
			Input.EndFrame ();
			objects.RemoveAll (o => o.destroyed);
			behaviours.RemoveAll (b => b.destroyed);
			coroutines.RemoveAll (c => c.done);
		}

		static List<Behaviour> Live ()
		{
			return behaviours.FindAll (b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy);
		}

		static void Call (Behaviour b, string method)
		{
			if (!b.started || b.destroyed) return;
			MethodInfo m = b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (m != null) Invoke (m, b, null);
		}

		/// <summary>As in Unity, an exception in a script is logged and the frame goes on.</summary>
		public static void Invoke (MethodInfo method, object target, object[] args)
		{
			try {
				method.Invoke (target, args);
			} catch (TargetInvocationException e) {
				Console.WriteLine (e.InnerException);
			}
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			c.Step ();
			if (!c.done) coroutines.Add (c);
			return c;
		}
	}

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : CustomYieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		object waitingFor;
		double resumeAt;
		int lastFrame = -1;

		public override bool keepWaiting { get { return !done; } }

		internal void Step ()
		{
			if (owner.destroyed || !owner.gameObject.activeInHierarchy) done = true;
			if (done || lastFrame == Engine.frameCount || Time.time < resumeAt) return;
			if (waitingFor is CustomYieldInstruction && ((CustomYieldInstruction) waitingFor).keepWaiting) return;
			lastFrame = Engine.frameCount;
			if (!routine.MoveNext ()) {
				done = true;
				return;
			}
			waitingFor = routine.Current;
			if (waitingFor is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds) waitingFor).seconds - 1e-6;
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
		internal static double time;
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		/// <summary>
		/// Draws nothing; in Unity it shows a line in the Scene view.
		/// </summary>
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
	}

	public static class PlayerPrefs
	{
		static SortedDictionary<string, int> prefs = new SortedDictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0) { int v; return prefs.TryGetValue (key, out v) ? v : defaultValue; }
		public static void SetInt (string key, int value) { prefs [key] = value; }
		public static bool HasKey (string key) { return prefs.ContainsKey (key); }
		public static void DeleteAll () { prefs.Clear (); }

		/// <summary>Not Unity's: every saved entry, for the host to print.</summary>
		public static IEnumerable<KeyValuePair<string, int>> entries { get { return prefs; } }
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		public static RuntimePlatform platform;
		public static void Quit () { Engine.quit = true; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Gives the machine's name, not a per-device identifier as in Unity.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	public enum KeyCode { Space = 32 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>The host sets the state (Set* members, mousePosition, acceleration); the game reads it.</summary>
	public static class Input
	{
		static Dictionary<string, float> axes = new Dictionary<string, float> ();
		static HashSet<KeyCode> down = new HashSet<KeyCode> (), up = new HashSet<KeyCode> ();
		static bool mouseHeld;
		static List<Touch> touches = new List<Touch> ();
		public static Vector3 mousePosition;
		public static Vector3 acceleration;

		public static float GetAxis (string axisName) { float v; return axes.TryGetValue (axisName, out v) ? v : 0; }
		public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }
		public static bool GetKeyUp (KeyCode key) { return up.Contains (key); }
		/// <summary>
		/// Only button 0 can be held; any other button reads false, unlike Unity.
		/// </summary>
		public static bool GetMouseButton (int button) { return button == 0 && mouseHeld; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch (int index) { return touches [index]; }

		public static void SetAxis (string axisName, float value) { axes [axisName] = value; }
		public static void SetKey (KeyCode key, bool pressed) { (pressed ? down : up).Add (key); }
		public static void SetMouse (Vector3 position, bool held) { mousePosition = position; mouseHeld = held; }

		/// <summary>One finger at position: it begins, or moves from where it was.</summary>
		public static void SetTouch (Vector2 position)
		{
			Touch t = new Touch { position = position, phase = TouchPhase.Began };
			if (touches.Count > 0) {
				t.deltaPosition = position - touches [0].position;
				t.phase = TouchPhase.Moved;
			}
			touches = new List<Touch> { t };
		}

		public static void EndTouch ()
		{
			if (touches.Count > 0) touches [0] = new Touch { position = touches [0].position, phase = TouchPhase.Ended };
		}

		internal static void EndFrame ()
		{
			down.Clear ();
			up.Clear ();
			touches = touches.Where (t => t.phase != TouchPhase.Ended)
				.Select (t => new Touch { position = t.position, phase = TouchPhase.Stationary }).ToList ();
		}

		internal static void Reset ()
		{
			axes.Clear ();
			down.Clear ();
			up.Clear ();
			touches.Clear ();
			mouseHeld = false;
			mousePosition = acceleration = Vector3.zero;
		}
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>> ();
		public void AddField (string fieldName, string value) { fields.Add (new KeyValuePair<string, string> (fieldName, value)); }
		public void AddField (string fieldName, int i) { AddField (fieldName, i.ToString ()); }
	}

	/// <summary>Posts the form over HTTP (through the http_proxy setting, when set); a frame that
	/// waits on it waits at most 10 ms.</summary>
	public class WWW : CustomYieldInstruction
	{
		Task<HttpResponseMessage> request;
		Task finished;

		public WWW (string url, WWWForm form)
		{
			request = Task.Run (() => new HttpClient ().PostAsync (url, new FormUrlEncodedContent (form.fields)));
			finished = request.ContinueWith (t => { });
		}

		public bool isDone { get { return finished.IsCompleted; } }

		public string error {
			get {
				if (!isDone) return null;
				if (request.IsFaulted) return request.Exception.GetBaseException ().Message;
				return request.Result.IsSuccessStatusCode ? null : (int) request.Result.StatusCode + " " + request.Result.ReasonPhrase;
			}
		}

		public override bool keepWaiting { get { return !finished.Wait (10); } }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		/// <summary>Not Unity's: the host's builder of a scene's objects, by scene name.</summary>
		public static Action<string> builder;
		static Scene active;
		static string pending;

		public static Scene GetActiveScene () { return active; }

		/// <summary>As in Unity, the load takes place at the start of the next frame.</summary>
		public static void LoadScene (string sceneName) { pending = sceneName; }

		internal static void LoadPending ()
		{
			if (pending == null) return;
			Engine.Clear ();
			active.name = pending;
			pending = null;
			builder (active.name);
		}
	}
}
