// Stand-in for the phone's Java class that FitnessAPI calls through AndroidJavaClass: its step
// counter, whose history is kept in a file in the data folder, and its notifications.
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

public static class StepMeter {

	static string path { get { return Path.Combine (Application.persistentDataPath, "steps.txt"); } }

	static double now () {
		return (DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds;
	}

	// The host records steps as they are walked, each with its Unix time.
	public static void walk (int steps) {
		File.AppendAllText (path, now ().ToString ("R", CultureInfo.InvariantCulture) + " " + steps + "\n");
	}

	// The recorded steps between two Unix times, in seconds.
	public static int getSteps (double from, double to) {
		int steps = 0;
		if (!File.Exists (path)) return steps;
		foreach (string line in File.ReadAllLines (path)) {
			string[] parts = line.Split (' ');
			double time = double.Parse (parts [0], CultureInfo.InvariantCulture);
			if (time >= from && time <= to) steps += int.Parse (parts [1]);
		}
		return steps;
	}

	public static void scheduleLocalNotification (double sinceNow, string message) {
		Task.Delay (TimeSpan.FromSeconds (Math.Max (0, sinceNow))).ContinueWith (t => Console.WriteLine ("notification: " + message));
	}
}
