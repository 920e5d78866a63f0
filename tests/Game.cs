using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// A new garden in a data folder of its own, started and played through example/'s scene and
/// commands; each test leaves none of it behind.
/// </summary>
public class Game : IDisposable {
	protected string folder = Path.Combine (Path.GetTempPath (), Guid.NewGuid ().ToString ());
	protected Host host;

	public Game () {
		host = new Host (folder);
	}

	public void Dispose () {
		Engine.Reset ();
		Directory.Delete (folder, true);
	}

	protected void restart () {
		Engine.Reset ();
		host = new Host (folder);
	}

	protected void run (params string[] lines) {
		foreach (string line in lines) Assert.Equal ("", host.Run (line));
	}

	protected string show () {
		return host.Show ();
	}

	// The steps count once WorldState asks for them, every 10 s of the engine's clock.
	protected void earn (int steps) {
		run ("walk " + steps);
		Engine.Frame (10f);
	}

	protected void plant (string flower, float x) {
		run ("press Open-Store", "press " + flower, "tap " + x + " -3.5");
	}

	// What the game writes to the console (its log, sounds and notifications) while it plays.
	protected static string console (Action play) {
		StringWriter output = new StringWriter ();
		TextWriter old = Console.Out;
		Console.SetOut (output);
		try {
			play ();
		} finally {
			Console.SetOut (old);
		}
		return output.ToString ();
	}

	protected static T find<T> () where T : Component {
		foreach (GameObject go in Engine.Scene) {
			if (go.GetComponent<T> () != null) return go.GetComponent<T> ();
		}
		return null;
	}

	// Moves the next event's time into the past; the next frame sets it off, and the one after
	// shows it.
	protected void fire (eventType e) {
		EventManager em = find<EventManager> ();
		em.nextEvent = e;
		em.nextEventTime = DateTime.Now.AddSeconds (-1);
		run ("wait 0", "wait 0");
	}
}
