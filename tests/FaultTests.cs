/*
 * Plays a fresh garden through Game's helpers and checks three behaviours. The next event's
 * warning reaches the phone as a notification. One pesticide bought from the store shields against
 * an infestation and its HUD image is gone afterwards. A saved rose whose stage began 55 seconds
 * earlier loads at its third stage.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class FaultTests : Game {
	[Fact]
	public void TheWarningOfTheNextEventReachesThePhone () {
		string output = console (() => {
			// The warning comes timeBetweenEvents - 1 seconds after scheduling: here at once.
			find<EventManager> ().timeBetweenEvents = 1;
			fire (eventType.sunshine);
			run ("wait 0.2");
		});
		Assert.Contains ("notification: ", output);
	}

	[Fact]
	public void OnePesticideProtectsFromAnInfestation () {
		earn (1500);
		run ("press Open-Store", "press DDT");
		fire (eventType.infestation);
		string screen = show ();
		Assert.Contains ("text Money: 1250\n", screen);
		Assert.Contains ("Your pesticide has protected your flowers from bugs!", screen);
		Assert.DoesNotContain ("DDT-Image", screen);
	}

	[Fact]
	public void GrowthWhileAwayIsReplayedStageByStage () {
		SaveGame save = new SaveGame ();
		save.newGame = false;
		save.startTime = FitnessAPI.getTimeStampNow ();
		save.spots_avail = new bool[15];
		Array.Fill (save.spots_avail, true);
		// Spot 2 is marked taken to match the rose's flowerID.
		save.spots_avail [2] = false;
		FlowerData rose = new FlowerData ();
		rose.flowerID = 2;
		rose.flowerType = FlowerType.Rose;
		// Stage times 20 and 30 s: 55 s away passes both.
		rose.stageStartTime = DateTime.UtcNow.AddSeconds (-55);
		save.flowersInGarden = new FlowerData[] { rose };
		File.WriteAllText (Path.Combine (folder, "MySavedGame.game"), JsonUtility.ToJson (save));
		restart ();
		// rose-2 is the third stage's sprite, because 55 s passes stage 0 (20 s) and stage 1 (30
		// s).
		Assert.Contains ("sprite Rose(Clone): rose-2 at 11.5 0.7\n", show ());
	}
}
