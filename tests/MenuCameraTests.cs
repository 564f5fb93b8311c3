/*
 * Checks the menu's showcase and intro cameras and the stats request the game sends at start. The
 * camera tests run in-process through Run; the stats tests start the built Example.dll as a child
 * process, feed it commands on standard input, point its http_proxy at a local listener and read
 * its standard output.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class MenuCameraTests : Scene {
	static Vector3 Position (string name) { return GameObject.Find (name).transform.position; }

	[Fact]
	public void MouseDragTurnsTheShowcaseCameraRoundTheCar () {
		Run ("mouse 100 100", "frames 1");
		Vector3 before = Position ("ShowcaseCamera");
		Run ("mouse 100 100 down", "frames 1", "mouse 154 100", "frames 1");
		Vector3 after = Position ("ShowcaseCamera");
		// The camera keeps its distance from the world origin, and a 54-pixel drag turns it 9
		// degrees about the vertical axis, one sixth of a degree per pixel.
		Assert.Equal (before.magnitude, after.magnitude, 3);
		Assert.Equal (9, Mathf.DeltaAngle (Mathf.Atan2 (before.x, before.z) * Mathf.Rad2Deg, Mathf.Atan2 (after.x, after.z) * Mathf.Rad2Deg), 2);
	}

	[Fact]
	public void TouchDragTurnsTheShowcaseCameraOnMobile () {
		Run ("platform Android", "frames 1");
		Vector3 before = Position ("ShowcaseCamera");
		Run ("touch 100 100", "frames 1", "touch 154 100", "frames 1");
		Assert.NotEqual (before.x, Position ("ShowcaseCamera").x);
	}

	[Fact]
	public void IntroCameraMovesThroughEachConeThenLoops () {
		Run ("frames 120");
		Assert.Equal (-12, Position ("IntroCamera").z, 2);
		// At frame 300 the camera is at x -10 facing along +x; 360 frames later it is back at x
		// -10, which shows the path starting over.
		Run ("frames 180");
		Assert.Equal (-10, Position ("IntroCamera").x, 2);
		Assert.Equal (90, GameObject.Find ("IntroCamera").transform.eulerAngles.y, 1);
		Run ("frames 360");
		Assert.Equal (-10, Position ("IntroCamera").x, 2);
	}

	static string Ping (string platform, string proxy) {
		ProcessStartInfo start = new ProcessStartInfo ("dotnet", Path.Combine (AppContext.BaseDirectory, "Example.dll")) {
			RedirectStandardInput = true, RedirectStandardOutput = true
		};
		start.Environment ["http_proxy"] = proxy;
		using (Process example = Process.Start (start)) {
			example.StandardInput.Write ("platform " + platform + "\nframes 120\n");
			example.StandardInput.Close ();
			return example.StandardOutput.ReadToEnd ();
		}
	}

	[Fact]
	public void StatsPingPostsOnAndroidAndIosThroughTheProxy () {
		// Port 0 lets the system pick a free port, which the proxy URL then names.
		TcpListener listener = new TcpListener (IPAddress.Loopback, 0);
		listener.Start ();
		string proxy = "http://127.0.0.1:" + ((IPEndPoint) listener.LocalEndpoint).Port;
		foreach (string platform in new[] { "Android", "IPhonePlayer" }) {
			Task<string> received = Task.Run (() => {
				using (TcpClient client = listener.AcceptTcpClient ()) {
					NetworkStream stream = client.GetStream ();
					string request = "";
					// The loop below reads until the form field platform= has arrived, since the
					// request can come in several chunks.
					byte[] buffer = new byte[4096];
					while (!request.Contains ("platform=")) request += System.Text.Encoding.ASCII.GetString (buffer, 0, stream.Read (buffer, 0, buffer.Length));
					byte[] answer = System.Text.Encoding.ASCII.GetBytes ("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
					stream.Write (answer, 0, answer.Length);
					return request;
				}
			});
			// The empty 200 reply makes the game print Okey!; once the listener is stopped the
			// connection fails and it prints Error! instead.
			Assert.Contains ("Okey!", Ping (platform, proxy));
			Assert.StartsWith ("POST http://www.stats.example/GameServices.php", received.Result);
			Assert.Contains ("score=0&game=8&platform=" + (platform == "Android" ? 0 : 1), received.Result);
			Assert.Contains ("macAddress=", received.Result);
		}

		listener.Stop ();
		Assert.Contains ("Error!", Ping ("Android", proxy));
	}

	[Fact]
	public void StatsPingSendsNothingOnTheDesktop () {
		string output = Run ("frames 120");
		Assert.DoesNotContain ("Okey!", output);
		Assert.DoesNotContain ("Error!", output);
	}
}
