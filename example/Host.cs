// The host's part of the engine, not the game: loads "Main Scene", runs the frame loop and turns the
// events read from standard input, one a line, into input, clicks and contacts.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Host {
	static bool running;

	/// <summary>
	/// Events run one at a time; reading stops at end of input or once Engine.quit is set, which
	/// Application.Quit does.
	/// </summary>
	public static void Main () {
		Begin ();
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			Execute (line);
		}
	}

	/// <summary>A new program: nothing saved, "Main Scene" loaded in the first frame.</summary>
	public static void Begin () {
		// Reset must come first, because it calls LoadScene(null), which would drop a pending load
		// of Main Scene.
		Engine.Reset ();
		SceneManager.builder = Scenes.Build;
		SceneManager.LoadScene ("Main Scene");
		running = false;
	}

	public static void Execute (string line) {
		// Runs of spaces count as one break, so a blank line gives no words and is skipped, like a
		// # line, without running a frame.
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w [0].StartsWith ("#")) return;
		// The platform can be chosen before the first frame; anything else runs it.
		if (!running && w [0] != "platform") {
			running = true;
			// This frame builds Main Scene and runs Start, so later events can find its objects; a
			// first line of frames 3 therefore runs four frames in all.
			Engine.Frame ();
		}
		switch (w [0]) {
		case "frames":
			for (int i = 0; i < int.Parse (w [1]) && !Engine.quit; i++) Engine.Frame ();
			break;
		case "axis":
			Input.SetAxis (w [1], float.Parse (w [2]));
			break;
		case "key":
			Input.SetKey (Enum.Parse<KeyCode> (w [1]), w [2] == "down");
			break;
		case "mouse":
			// Without a fourth word the button keeps its state, so mouse 150 150 down followed by
			// mouse 200 150 drags.
			Input.SetMouse (new Vector3 (float.Parse (w [1]), float.Parse (w [2]), 0), w.Length > 3 ? w [3] == "down" : Input.GetMouseButton (0));
			break;
		case "touch":
			if (w [1] == "end") Input.EndTouch ();
			else Input.SetTouch (new Vector2 (float.Parse (w [1]), float.Parse (w [2])));
			break;
		case "tilt":
			// tilt 0.5 gives acceleration.x 0.5, which CGAccelerationController turns into half of
			// maxSteerAngle when mobile input is on.
			Input.acceleration = new Vector3 (float.Parse (w [1]), 0, -1);
			break;
		case "click":
			// click Obj invokes Obj's Button; click Obj Method calls that public method with no
			// arguments; click Obj Method 3 passes the int 3.
			Click (Find (w [1]), w.Length > 2 ? w [2] : null, w.Length > 3 ? new object[] { int.Parse (w [3]) } : null);
			break;
		case "hit":
			Find (w [1]).SendMessage ("OnCollisionEnter", new Collision (Find (w [2])));
			break;
		case "exit":
			Find (w [1]).SendMessage ("OnTriggerExit", Find (w [2]).GetComponent<Collider> ());
			break;
		case "place":
			Transform t = Find (w [1]).transform;
			t.position = new Vector3 (float.Parse (w [2]), float.Parse (w [3]), float.Parse (w [4]));
			if (w.Length > 5) t.rotation = Quaternion.Euler (0, float.Parse (w [5]), 0);
			break;
		case "speed":
			GameObject o = Find (w [1]);
			// Speed follows the object's current forward axis, so a place with a yaw beforehand
			// aims it.
			o.GetComponent<Rigidbody> ().velocity = o.transform.forward * float.Parse (w [2]);
			break;
		case "platform":
			// platform does not start the frames, so it can be set before Scenes reads it while
			// building Main Scene.
			Application.platform = Enum.Parse<RuntimePlatform> (w [1]);
			break;
		case "show":
			// The name is rejoined with single spaces, so names with one space between words work,
			// but not names with doubled spaces.
			Show (Find (string.Join (" ", w.Skip (1))));
			break;
		case "prefs":
			foreach (KeyValuePair<string, int> pref in PlayerPrefs.entries) Console.WriteLine (pref.Key + " = " + pref.Value);
			break;
		default:
			Console.WriteLine ("unknown event: " + line);
			break;
		}
	}

	/// <summary>
	/// An unknown name throws ArgumentException, which nothing here catches, so the run ends.
	/// </summary>
	static GameObject Find (string name) {
		GameObject o = GameObject.Find (name);
		if (o == null) throw new ArgumentException ("no active object named " + name);
		return o;
	}

	/// <summary>A UI button: the public method on the object's components, or the object's own Button.</summary>
	static void Click (GameObject o, string method, object[] args) {
		if (method == null) {
			o.GetComponent<Button> ().onClick.Invoke ();
			return;
		}
		// The first component, in GetComponents order, with a public instance method of that name
		// is called; an exception inside it is logged and the run goes on.
		foreach (MonoBehaviour c in o.GetComponents<MonoBehaviour> ()) {
			MethodInfo m = c.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public);
			if (m != null) {
				Engine.Invoke (m, c, args);
				return;
			}
		}
		throw new ArgumentException (o.name + " has no method " + method);
	}

	static void Show (GameObject o) {
		Console.WriteLine (o.name + (o.tag == "Untagged" ? "" : " [" + o.tag + "]"));
		foreach (Component c in o.GetComponents<Component> ()) {
			Console.WriteLine ("  " + c.GetType ().Name);
			foreach (MemberInfo m in c.GetType ().GetMembers (BindingFlags.Instance | BindingFlags.Public)) {
				// Members declared on Component and Object themselves are skipped.
				if (m.DeclaringType == typeof(Component) || m.DeclaringType == typeof(UnityEngine.Object)) continue;
				object v;
				if (m is FieldInfo) v = ((FieldInfo) m).GetValue (c);
				else if (m is PropertyInfo) v = ((PropertyInfo) m).GetValue (c);
				else continue;
				if (v is Array) v = "[" + string.Join (", ", ((Array) v).Cast<object> ()) + "]";
				Console.WriteLine ("    " + m.Name + " = " + (v ?? "null"));
			}
		}
	}
}
