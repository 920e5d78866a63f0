/*
 * Runs a repeating cycle of timed game events. On start it picks an event, records when it is due
 * and asks the Android side for a warning notification. Every frame it refreshes the countdown
 * text, and once the due time has passed it plays the event's sound, raises the static onGameEvent
 * and schedules the next event. The player's cash from WorldState decides how often a bad event is
 * drawn instead of a good one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class EventManager : MonoBehaviour {
	private WorldState ws;

	public delegate void gameEvent(eventType e);
	/// <summary>
	/// Static, so subscribers attach without a reference to this component; it is raised with
	/// nextEvent each time the due time passes.
	/// </summary>
	public static event gameEvent onGameEvent;
	public DateTime nextEventTime;
	public eventType nextEvent;
	/// <summary>
	/// Seconds from scheduling to the event; also the delay, minus one second, of the warning
	/// notification.
	/// </summary>
	public double timeBetweenEvents = 45;
	public AudioClip [] audioClips;

	public Text timeLeftDisplay;

	public int currCash;
	public bool goodEvent;
	public int badEvents;
	public int goodEvents;
	public int total;
	public int rand;



	void Start () {
		ws = WorldState.Instance;
		timeLeftDisplay = GameObject.FindWithTag ("_timeleftdisplay").GetComponent<Text>();

		scheduleNextEvent ();
	}
	
	void Update () {
		UpdateTimer ();
		triggerEventCheck ();
	}

	void UpdateTimer(){
		// Only the largest nonzero unit is shown: 1 min 30 s left reads "1 MIN", and 2 h 5 min
		// reads "2 HOURS".
		TimeSpan timeleft = nextEventTime.Subtract (DateTime.Now);
		string text = timeleft.Seconds + " SEC";
		
		if (timeleft.Minutes != 0)
		{
			text = timeleft.Minutes + " MIN";
		}
		if (timeleft.Hours != 0)
		{
			text = timeleft.Hours + " HOURS";
		}
		if (timeleft.Days != 0)
		{
			text = timeleft.Days + " DAYS";
		}
		
		timeLeftDisplay.text = text;
	}
	void triggerEventCheck(){

		// Compare gives 1 while nextEventTime is still later than now, so any other result means
		// the event is due.
		int result = DateTime.Compare (nextEventTime, DateTime.Now);
		if (result != 1) {
			// The sound and the broadcast must run before scheduleNextEvent, which overwrites
			// nextEvent with the following event.
			triggerEvent();
			onGameEvent(nextEvent);
			scheduleNextEvent();
		}
	}

	void triggerEvent(){
		Debug.Log ("Event triggered=" + nextEvent);
		playSoundEffect ();
	}

	void playSoundEffect(){
		switch (nextEvent){
		case eventType.canadianWinter:
			audio.clip = audioClips[1];
			audio.PlayOneShot(audio.clip);
			break;
		case eventType.dogs:
			audio.clip = audioClips[2];
			audio.PlayOneShot(audio.clip);
			break;
		case eventType.drought: 
			audio.clip = audioClips[4];
			audio.PlayOneShot(audio.clip);
			break;
		case eventType.gardeningContestWin:
			audio.clip = audioClips[9];
			audio.PlayOneShot(audio.clip);
			break;
		case eventType.goodSoil:
			audio.clip = audioClips[9];
			audio.PlayOneShot(audio.clip);
			break;
		case eventType.illegalPesticide: 
			audio.clip = audioClips[5];
			audio.PlayOneShot(audio.clip);

			break;
		case eventType.infestation: 
			audio.clip = audioClips[3];
			audio.PlayOneShot(audio.clip);

			break;
		case eventType.solarFlare:
			audio.clip = audioClips[4];
			audio.PlayOneShot(audio.clip);
			break;
		case eventType.springShower:
			audio.clip = audioClips[7];

			audio.PlayOneShot(audio.clip);
			break;
		case eventType.storm: 
			audio.clip = audioClips[8];
			audio.PlayOneShot(audio.clip);
			break;
		case eventType.sunshine:
			audio.clip = audioClips[9];
			audio.PlayOneShot(audio.clip);
			break;
		}
	}

	void scheduleNextEvent() {
		currCash = ws.getCash ();
		// Cash sets how many bad slots stand against a single good slot. Range's int upper bound
		// is exclusive, so rand runs from 1 to badEvents+1 and only 1 yields a good event. At
		// 20000 cash there are 6 bad slots and rand falls in 1..7, so a good event comes one time
		// in seven. Below 2500 cash there are no bad slots and every event is good.
		badEvents = decideLevelRatio (currCash);
		goodEvents = 1;
		total = badEvents + goodEvents + 1;

		rand = UnityEngine.Random.Range (1, total);
		if (rand <= goodEvents) {
			goodEvent = true;
		} else {
			goodEvent = false;
		}
			
		eventType newEvent = decideEvent (goodEvent);
		Debug.Log ("Next event scheduled: " + newEvent);
		nextEvent = newEvent;

		// With the default of 45 this is 44 seconds from now, one second before the event itself.
		double earlyWarningTime = timeBetweenEvents - 1; // seconds earlier for warning

		nextEventTime = DateTime.Now.AddSeconds(timeBetweenEvents);
		
		string warning = getWarningMessage(newEvent);
		// Event types without a case in getWarningMessage, such as none, get no message and so no
		// notification.
		if(warning != null){
			FitnessAPI.scheduleLocalNotification(earlyWarningTime, warning);
		}
	}
	string getWarningMessage(eventType next) {
		string message = null;
		
		switch(next) {
		case eventType.canadianWinter:
			message = "Brr, it sure is cold in Canada!";
			break;
		case eventType.dogs:
			message = "Hmm, those dogs seem awfully close to your garden!";
			break;
		case eventType.drought: 
			message = "Drought incoming!";
			
			break;
		case eventType.gardeningContestWin:
			message = "You've been entered in a gardening contest!";
			break;
		case eventType.goodSoil:
			message = "Nice soil ya got there!";
			break;
		case eventType.illegalPesticide: 
			message = "Hot Tip: Pesticide inspectors are making the rounds";
			
			break;
		case eventType.infestation: 
			message = "Seems to be a lot of bugs around here!";
			
			break;
		case eventType.solarFlare:
			message = "Solar flare incoming!";
			break;
		case eventType.springShower:
			message = "Forcast calls for a light drizzle!";
			break;
		case eventType.storm: 
			message = "Forcast calls for Rain and Wind!";
			break;
		case eventType.sunshine:
			message = "Forcast calls for a sunny day!";
			break;
		}

		return message;
	}

	eventType decideEvent(bool goodEvent){

		eventType newEvent;
		
		if (goodEvent) {
			// events: springShower, sunshine, gardeningcontestwin, goodsoil
			int num = 4;
			// Range's int upper bound is exclusive, so this yields 1 to 4, one value per case.
			int newNum = UnityEngine.Random.Range(1, num + 1);
			
			switch (newNum) {
			case 1: 
				newEvent = eventType.springShower; break;
			case 2:
				newEvent = eventType.sunshine; break;
			case 3:
				newEvent = eventType.gardeningContestWin; break;
			case 4:
				newEvent = eventType.goodSoil; break;
			default:
				newEvent = eventType.none; break;
			}
		} else {
			// storm, dogs, drought, infestation, canadianwinter, illegalpesticide, solarflare
			
			int num = 7;
			int newNum = UnityEngine.Random.Range(1, num + 1);
			switch(newNum) {
			case 1: 
				newEvent = eventType.storm; break;
			case 2: 
				newEvent = eventType.dogs; break;
			case 3: 
				newEvent = eventType.drought; break;
			case 4: 
				newEvent = eventType.infestation; break;
			case 5: 
				newEvent = eventType.canadianWinter; break;
			case 6: 
				newEvent = eventType.illegalPesticide; break;
			case 7: 
				newEvent = eventType.solarFlare; break;
			default: 
				newEvent = eventType.none; break;
			}
		}
		
		return newEvent;
	}
	
	/// <summary>
	/// Returns the number of bad slots weighed against the one good slot in scheduleNextEvent.
	/// Thresholds are checked from the highest down and the first one met wins, so 60000 cash gives
	/// 20.
	/// </summary>
	public int decideLevelRatio(int currCash) {
		
		// since there are 7 bad events, we can scale the levels accordingly

		if (currCash >= 400000)
			return 45;
		else if (currCash >= 130000)
			return 35;
		else if (currCash >= 50000)
			return 20;
		else if (currCash >= 15000)
			return 6;
		else if (currCash >= 2500)
			return 1;
		else if (currCash >= 150)
			return 0; // don't see why you would lose more than what you got
		else
			return 0; // similar to above
	}
}
