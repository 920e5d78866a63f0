// The engine's part: starts the scene, runs its frames, and hands over what the player types
// (see ../shared/jobs.md, "The start").
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Without an argument the data folder is "garden" under the user's local application data; the
/// first argument replaces it and any further ones are ignored.
/// </summary>
public static class Program {
	public static void Main (string[] args) {
		string folder = args.Length > 0 ? args [0] : Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "garden");
		Host host = new Host (folder);
		Console.Write (Host.Usage);
		string line;
		// Stops at end of input, where ReadLine gives null, or at "quit" with any spaces around
		// it; every other line, blank ones included, goes to Run.
		while ((line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			Console.Write (host.Run (line));
		}
	}
}

public class Host {
	public const string Usage = "commands: walk N | wait S | tap X Y | swipe left | swipe right | press NAME | slide N | show | quit\n";

	public Host (string dataFolder) {
		// The folder is created and set as persistentDataPath before Build and the first frame, so
		// any script that reads Application.persistentDataPath in Awake or Start already sees it.
		Directory.CreateDirectory (dataFolder);
		Application.persistentDataPath = dataFolder;
		Scene.Build ();
		// Build only creates objects; this first frame calls Awake, OnEnable, Start and Update on
		// the scripts, so the scene is live before the first command.
		frame ();
	}

	// Runs one command; returns what it has to say.
	public string Run (string line) {
		// A blank line gives no words, so words[0] throws IndexOutOfRangeException and the catch
		// turns it into the usage text; a missing argument, as in a bare "walk", ends the same
		// way.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		CultureInfo c = CultureInfo.InvariantCulture;
		try {
			switch (words [0]) {
			case "walk":
				StepMeter.walk (int.Parse (words [1]));
				return "";
			case "wait":
				frames (double.Parse (words [1], c));
				return "";
			case "tap":
				Camera camera = Camera.main;
				// World units per screen pixel: with size 5 and height 720, 10 / 720 ≈ 0.0139.
				// This inverts Camera.ScreenToWorldPoint, so "tap 11.5 -3.5" with the camera at
				// 11.5 0 becomes pixel (640, 108).
				float unit = 2 * camera.orthographicSize / Screen.height;
				Vector2 p = new Vector2 ((float.Parse (words [1], c) - camera.transform.position.x) / unit + Screen.width / 2f,
					(float.Parse (words [2], c) - camera.transform.position.y) / unit + Screen.height / 2f);
				// Began and Ended go out in two separate frames, with the touches cleared after
				// each, and one more frame follows.
				touch (TouchPhase.Began, p, Vector2.zero);
				touch (TouchPhase.Ended, p, Vector2.zero);
				frame ();
				return "";
			case "swipe":
				// Any other direction leaves the switch and returns the usage text.
				if (words [1] != "left" && words [1] != "right") break;
				// A swipe is one Moved touch at the screen's centre with a 20-pixel delta
				// (negative for left), followed by about 0.6 s of plain frames.
				touch (TouchPhase.Moved, new Vector2 (Screen.width / 2f, Screen.height / 2f), new Vector2 (words [1] == "left" ? -20 : 20, 0));
				frames (0.6);
				return "";
			case "press":
				foreach (GameObject go in Engine.Scene) {
					Button b = go.GetComponent<Button> ();
					// Presses only the first object of that name that is enabled, visible through
					// every CanvasGroup above it, and interactable both on the button and in those
					// groups; other objects with the same name are skipped.
					if (go.name == words [1] && b != null && b.enabled && shown (go) && b.interactable && interactable (go)) {
						b.onClick.Invoke ();
						frame ();
						return "";
					}
				}
				return "can't press " + words [1] + "\n";
			case "slide":
				foreach (GameObject go in Engine.Scene) {
					// Every slider takes the value. The number is parsed only when a slider
					// exists, so with no slider even a bad number returns "".
					if (go.GetComponent<Slider> () != null) go.GetComponent<Slider> ().value = float.Parse (words [1], c);
				}
				return "";
			case "show":
				return Show ();
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
		}
		// Unknown commands, bad numbers and missing arguments end here. Other exceptions are not
		// caught and reach the caller.
		return Usage;
	}

	// What the screen shows: texts, images, buttons, and sprites with the world point to tap.
	public string Show () {
		List<string> lines = new List<string> ();
		foreach (GameObject go in Engine.Scene) {
			if (!shown (go)) continue;
			Text t = go.GetComponent<Text> ();
			if (t != null && t.enabled && t.text != "") lines.Add ("text " + go.name + ": " + t.text);
			Image i = go.GetComponent<Image> ();
			if (i != null && i.enabled) lines.Add ("image " + go.name + ": " + (i.sprite ? i.sprite.name : "none"));
			Button b = go.GetComponent<Button> ();
			if (b != null && b.enabled) lines.Add ("button " + go.name + ": " + (b.interactable && interactable (go) ? "can press" : "greyed"));
			SpriteRenderer s = go.GetComponent<SpriteRenderer> ();
			if (s != null && s.sprite) {
				Vector3 p = go.transform.position;
				// Uses the invariant culture and at most two decimals, so 0.7 prints as 0.7 and
				// 3.456 as 3.46.
				lines.Add (string.Format (CultureInfo.InvariantCulture, "sprite {0}: {1} at {2:0.##} {3:0.##}", go.name, s.sprite.name, p.x, p.y));
			}
		}
		// With nothing shown, the result is a lone newline.
		return string.Join ("\n", lines) + "\n";
	}

	static bool shown (GameObject go) {
		return groups (go, g => g.alpha > 0f);
	}

	static bool interactable (GameObject go) {
		return groups (go, g => g.interactable);
	}

	// True when each canvas group from the object up to the top holds.
	static bool groups (GameObject go, Predicate<CanvasGroup> holds) {
		// Walks from the object up through every parent. Objects with no CanvasGroup on the way
		// pass.
		for (Transform t = go.transform; t != null; t = t.parent) {
			CanvasGroup g = t.GetComponent<CanvasGroup> ();
			if (g != null && !holds (g)) return false;
		}
		return true;
	}

	static void touch (TouchPhase phase, Vector2 position, Vector2 delta) {
		// The touch lasts exactly one frame and is then cleared, so scripts see each phase once.
		Input.touches = new Touch[] { new Touch { phase = phase, position = position, deltaPosition = delta } };
		frame ();
		Input.touches = new Touch[0];
	}

	static void frame () {
		frames (0);
	}

	// About 30 frames a second, in real time.
	static void frames (double seconds) {
		// As a do-while, frames(0) still runs one frame. Each frame sleeps 33 ms and passes the
		// real time since the previous frame as deltaTime, so "wait 1" runs about 30 frames, and
		// the last one may pass the target by up to a frame.
		Stopwatch clock = Stopwatch.StartNew ();
		double last = 0;
		do {
			Thread.Sleep (33);
			double now = clock.Elapsed.TotalSeconds;
			Engine.Frame ((float)(now - last));
			last = now;
		} while (last < seconds);
	}
}
