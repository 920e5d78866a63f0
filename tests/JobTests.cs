/*
 * Drives the game through the Game class it extends: each test feeds scripted input to run, earn,
 * plant or fire, then checks exact lines in the screen text returned by show, such as money,
 * buttons, sprites and popups. Tests reach into live objects with find to set a flower's stage or
 * start time, so a later step sees that state without waiting. The money checks chain from step to
 * step, so changing one price or event amount shifts every later figure in the same test. restart
 * is used to check both a resumed garden and one whose save file in folder holds bad text.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The jobs of ../shared/jobs.md, then the rules of the events that they rest on.
public class JobTests : Game {
	/// <summary>
	/// Counts the matches of what in screen: Split returns one more piece than there are
	/// separators, so "xAyAz" split on "A" gives 3 pieces and a count of 2, and a screen without
	/// the text gives 1 piece and a count of 0.
	/// </summary>
	static int count (string screen, string what) {
		return screen.Split (what).Length - 1;
	}

	[Fact]
	public void ANewGardenStartsEmpty () {
		string screen = show ();
		Assert.Contains ("text Money: 0\n", screen);
		Assert.Contains ("text Time-Left: 44 SEC\n", screen);
		Assert.DoesNotContain ("sprite", screen);
		Assert.DoesNotContain ("Prompt-Text", screen);
	}

	/// <summary>
	/// Cheat adds 100 to the 500 earned, giving 600, and the store shows the same cash as
	/// Store-Money.
	/// </summary>
	[Fact]
	public void WalkingEarnsCash () {
		earn (500);
		run ("press Open-Store");
		string screen = show ();
		Assert.Contains ("text Money: 500\n", screen);
		Assert.Contains ("text Store-Money: 500\n", screen);
		run ("press Close-Store", "press Cheat");
		Assert.Contains ("text Money: 600\n", show ());
	}

	/// <summary>
	/// With 170 earned and 50 spent on the daisy, 120 is left, so the tarp and gardenia at 100 stay
	/// pressable while fence and happy are greyed. A swipe and a tap on the daisy while the store
	/// is open leave its sprite in place and open no flower popup.
	/// </summary>
	[Fact]
	public void TheStoreGreysWhatCashCannotBuyAndHoldsTheGarden () {
		earn (170);
		plant ("Daisy", 8);
		run ("press Open-Store");
		string screen = show ();
		Assert.Contains ("button Tarp: can press\ntext Tarp-Price: 100\n", screen);
		Assert.Contains ("button Fence: greyed\n", screen);
		Assert.Contains ("button Gardenia: can press\ntext Gardenia-Price: 100\n", screen);
		Assert.Contains ("button Happy: greyed\n", screen);
		run ("swipe left", "tap 8 0.7");
		screen = show ();
		Assert.Contains ("sprite Daisy(Clone): daisy-0 at 8 0.7\n", screen);
		Assert.DoesNotContain ("Flower-Name", screen);
		run ("press Close-Store");
		Assert.DoesNotContain ("Tarp-Price", show ());
	}

	/// <summary>
	/// Buying a daisy with 100 leaves 50 and hides the store behind 15 placement markers. Tapping
	/// the marker at 8 -3.5 plants the flower at 8 0.7, and the next purchase offers 14 markers,
	/// without that spot.
	/// </summary>
	[Fact]
	public void ABoughtFlowerIsPlantedOnAFreeSpot () {
		earn (100);
		run ("press Open-Store", "press Daisy");
		string screen = show ();
		Assert.DoesNotContain ("Close-Store", screen);
		Assert.Contains ("text Prompt-Text", screen);
		Assert.Equal (15, count (screen, "sprite Marker(Clone)"));
		run ("tap 8 -3.5");
		screen = show ();
		Assert.Contains ("sprite Daisy(Clone): daisy-0 at 8 0.7\n", screen);
		Assert.Contains ("text Money: 50\n", screen);
		Assert.DoesNotContain ("Marker", screen);
		Assert.DoesNotContain ("Prompt-Text", screen);
		run ("press Open-Store", "press Daisy");
		screen = show ();
		Assert.Equal (14, count (screen, "sprite Marker(Clone)"));
		Assert.DoesNotContain ("marker at 8 -3.5", screen);
	}

	/// <summary>
	/// 250 minus the 100 tarp leaves 150, and pressing Fence then changes neither the cash nor the
	/// images.
	/// </summary>
	[Fact]
	public void ABoughtItemShowsButExactFundsAreNotEnough () {
		earn (250);
		run ("press Open-Store", "press Tarp", "press Open-Store");
		string screen = show ();
		Assert.Contains ("image Tarp-Image: tarp\n", screen);
		Assert.Contains ("text Money: 150\n", screen);
		Assert.Contains ("button Tarp: greyed\n", screen);
		run ("press Fence");
		screen = show ();
		Assert.DoesNotContain ("Fence-Image", screen);
		Assert.Contains ("text Money: 150\n", screen);
	}

	/// <summary>
	/// Backdating the stage start by 21 s lets one frame of wait 0 advance the sprite from daisy-0
	/// to daisy-1.
	/// </summary>
	[Fact]
	public void AFlowerGrowsWhenItsStageTimeHasPassed () {
		earn (50);
		plant ("Daisy", 8);
		find<Flower> ().Data.stageStartTime = DateTime.UtcNow.AddSeconds (-21);
		run ("wait 0");
		Assert.Contains ("sprite Daisy(Clone): daisy-1 at 8 0.7\n", show ());
	}

	/// <summary>
	/// A new daisy reads as growth stage 1 with sprite daisy-0. After Stage is set to 3, a swipe
	/// refreshes the popup, which then shows the dead-in time and a sell value of 100.
	/// </summary>
	[Fact]
	public void TappingAFlowerOpensItsPopup () {
		earn (50);
		plant ("Daisy", 8);
		run ("tap 8 0.7");
		string screen = show ();
		Assert.Contains ("image Flower-Icon: daisy-icon\ntext Flower-Name: DAISY\ntext Growth-Stage: GROWTH STAGE 1\n"
			+ "text Ready-In: READY IN 1 MIN\ntext Sell-For: 12\n", screen);
		// From the ready stage on, the time shown is the time left to live: 60 + 90 s.
		find<Flower> ().Stage = 3;
		run ("swipe left");
		screen = show ();
		Assert.Contains ("text Ready-In: DEAD IN 2 MIN\ntext Sell-For: 100\n", screen);
		Assert.Contains ("daisy-3 at 8 0.7", screen);
		run ("press Dismiss");
		Assert.DoesNotContain ("Flower-Name", show ());
	}

	/// <summary>
	/// 100 earned, less 50 for the daisy, plus 12 from the sale gives 62, and its spot at 8 -3.5 is
	/// offered again as a marker.
	/// </summary>
	[Fact]
	public void SellingAFlowerPaysItsValueAndFreesItsSpot () {
		earn (100);
		plant ("Daisy", 8);
		run ("tap 8 0.7", "press Sell");
		string screen = show ();
		Assert.Contains ("text Money: 62\n", screen);
		Assert.DoesNotContain ("Daisy(Clone)", screen);
		Assert.DoesNotContain ("Flower-Name", screen);
		run ("press Open-Store", "press Daisy");
		Assert.Contains ("marker at 8 -3.5", show ());
	}

	/// <summary>
	/// Two daisy purchases spend all 100, and the second is still awaiting placement when the storm
	/// fires. The storm clears its markers and prompt as well as the stage 1 flower, and leaves the
	/// timer at 44 SEC.
	/// </summary>
	[Fact]
	public void AStormTakesYoungFlowersAndIsToldInAPopup () {
		earn (100);
		plant ("Daisy", 8);
		find<Flower> ().Stage = 1;
		run ("press Open-Store", "press Daisy");
		string output = console (() => fire (eventType.storm));
		string screen = show ();
		Assert.Contains ("sound: storm", output);
		Assert.DoesNotContain ("Daisy(Clone)", screen);
		Assert.DoesNotContain ("Marker", screen);
		Assert.DoesNotContain ("Prompt-Text", screen);
		Assert.Contains ("text EventMsgPopup: A horrible storm has destroyed all your flowers in stage 1.", screen);
		Assert.Contains ("text Time-Left: 44 SEC\n", screen);
		// Under 2500 steps of cash, the next event is a good one.
		Assert.True (find<EventManager> ().goodEvent);
		run ("press Dismiss-Button");
		Assert.DoesNotContain ("EventMsgPopup", show ());
	}

	/// <summary>
	/// The sprite's shown x moves by 23 per page. It goes from 4.5 to 27.5 on one right swipe and
	/// stays there on a second, then goes 4.5, -18.5 and no further on three left swipes.
	/// </summary>
	[Fact]
	public void SwipesMoveOnePageWithinTheGarden () {
		earn (50);
		run ("press Open-Store", "press Daisy", "swipe left", "tap 4.5 -3.5");
		Assert.Contains ("sprite Daisy(Clone): daisy-0 at 4.5 0.7\n", show ());
		run ("swipe right", "swipe right");
		Assert.Contains ("daisy-0 at 27.5 0.7", show ());
		run ("swipe left", "swipe left", "swipe left");
		Assert.Contains ("daisy-0 at -18.5 0.7", show ());
	}

	/// <summary>
	/// 200 less the 100 tarp and the 50 daisy gives the 50 seen after restart, with the tarp, the
	/// daisy and its taken spot kept. Overwriting the save with text that is not JSON makes the
	/// next restart begin again at 0 with no sprites.
	/// </summary>
	[Fact]
	public void TheGardenIsSavedAndResumedAndABadSaveStartsANewOne () {
		earn (200);
		run ("press Open-Store", "press Tarp");
		plant ("Daisy", 8);
		run ("wait 2.1");
		restart ();
		string screen = show ();
		Assert.Contains ("text Money: 50\n", screen);
		Assert.Contains ("image Tarp-Image: tarp\n", screen);
		Assert.Contains ("sprite Daisy(Clone): daisy-0 at 8 0.7\n", screen);
		run ("press Open-Store", "press Daisy");
		Assert.DoesNotContain ("marker at 8 -3.5", show ());
		// Only the resumed garden answers an event.
		fire (eventType.goodSoil);
		Assert.Contains ("daisy-1 at 8 0.7", show ());
		File.WriteAllText (Path.Combine (folder, "MySavedGame.game"), "{ not json");
		restart ();
		screen = show ();
		Assert.Contains ("text Money: 0\n", screen);
		Assert.DoesNotContain ("sprite", screen);
	}

	/// <summary>
	/// Steps-Cheat adds 100 to the 300 walked, raising the two-hour total to 400.
	/// </summary>
	[Fact]
	public void TheStepMeterShowsTheStepsOfTheLastHours () {
		run ("walk 300", "slide 2", "press Get-Steps");
		Assert.Contains ("text Steps-Text: Steps last 2 hour(s) : 300\n", show ());
		run ("press Steps-Cheat", "press Get-Steps");
		Assert.Contains ("text Steps-Text: Steps last 2 hour(s) : 400\n", show ());
	}

	/// <summary>
	/// Cash goes 2000, then 1700 after winter, 1900 after the contest win and 900 after the
	/// infestation. After DDT is bought, the pesticide fine floors the cash at 0 and removes the
	/// DDT item.
	/// </summary>
	[Fact]
	public void EventsCostOrPayCashButNeverBelowZero () {
		earn (2000);
		fire (eventType.canadianWinter);
		Assert.Contains ("text Money: 1700\n", show ());
		fire (eventType.gardeningContestWin);
		Assert.Contains ("text Money: 1900\n", show ());
		fire (eventType.infestation);
		Assert.Contains ("text Money: 900\n", show ());
		run ("press Open-Store", "press DDT");
		fire (eventType.illegalPesticide);
		// The fine is cut to the cash held, one frame later.
		run ("wait 0");
		string screen = show ();
		Assert.Contains ("text Money: 0\n", screen);
		Assert.DoesNotContain ("DDT-Image", screen);
	}

	/// <summary>
	/// The tarp saves the stage 1 daisy from the storm, and the daisy lasts through the dogs and
	/// the drought to show daisy-2. No item image remains at the end, so each protection is spent.
	/// </summary>
	[Fact]
	public void ItemsProtectFromTheirEventsAndAreUsedUp () {
		earn (500);
		run ("press Open-Store", "press Tarp", "press Open-Store", "press Fence", "press Open-Store", "press Sprinkler");
		plant ("Daisy", 8);
		find<Flower> ().Stage = 1;
		fire (eventType.storm);
		Assert.Contains ("A horrible storm has passed by, but all your small flowers have been protected by your tarp!", show ());
		fire (eventType.dogs);
		find<Flower> ().Stage = 2;
		fire (eventType.drought);
		string screen = show ();
		Assert.Contains ("daisy-2 at 8 0.7", screen);
		Assert.DoesNotContain ("-Image", screen);
	}

	/// <summary>
	/// The stage set through find shows on the daisy at 4.5, which reads daisy-1 after the drought
	/// and sunshine, while the one at 8 reads daisy-0 and the sunflower reads sunflower-1. The
	/// solar flare then removes the flower at 4.5, and the dogs take every daisy but leave the
	/// sunflower.
	/// </summary>
	[Fact]
	public void UnprotectedFlowersAreLostOrSetBack () {
		earn (500);
		foreach (float x in new float[] { 4.5f, 8, 11.5f, 15 }) plant ("Daisy", x);
		plant ("Sunflower", 18.5f);
		find<Flower> ().Stage = 2;
		fire (eventType.drought);
		fire (eventType.sunshine);
		string screen = show ();
		Assert.Contains ("daisy-1 at 4.5 0.7", screen);
		Assert.Contains ("daisy-0 at 8 0.7", screen);
		Assert.Contains ("sunflower-1 at 18.5 0.7", screen);
		fire (eventType.solarFlare);
		Assert.DoesNotContain ("at 4.5 0.7", show ());
		fire (eventType.dogs);
		screen = show ();
		Assert.DoesNotContain ("Daisy(Clone)", screen);
		Assert.Contains ("sunflower-1 at 18.5 0.7", screen);
	}
}
