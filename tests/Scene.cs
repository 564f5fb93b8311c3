using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts the example afresh and feeds it the events a user would type.
public abstract class Scene {
	// On Android "Main Scene" sends the stats ping: it goes to a closed local port, never to the stats host.
	static Scene () { Environment.SetEnvironmentVariable ("http_proxy", "http://127.0.0.1:9"); }

	protected Scene () { Host.Begin (); }

	protected static string Run (params string[] lines) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try {
			foreach (string line in lines) Host.Execute (line);
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}

	protected static T Get<T> (string name) { return GameObject.Find (name).GetComponent<T> (); }

	protected static string ActiveScene { get { return SceneManager.GetActiveScene ().name; } }

	// Level 1 started from the menu, the engine running.
	protected static string StartLevel (params string[] before) {
		return Run (before.Concat (new[] { "click MainMenuGameController LevelSelect 1", "frames 70" }).ToArray ());
	}
}
