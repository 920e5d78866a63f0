/*
 * Debug screen that reads the step count for the last N hours, with N taken from a slider, and
 * shows it with any manually added bonus.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestFitnessAPI : MonoBehaviour {

    public Slider HoursSlider;

    public Text StepsMeterText;

    public int steps;

    private int modifier;

	// Use this for initialization
	void Start () {
        FitnessAPI.Initialize();
	}

    public void cheater() {
        modifier += 100;
    }
	
    public void getSteps() {
        double stamp_now = FitnessAPI.getTimeStampNow();
        int hoursAsInt = (int)HoursSlider.value;
        // Two hours on the slider gives a window starting 7200 seconds back.
        double stamp_before = stamp_now - (3600 * hoursAsInt);

        steps = FitnessAPI.getSteps(stamp_before, stamp_now) + modifier;

        StepsMeterText.text = "Steps last " + hoursAsInt + " hour(s) : " + steps; 
    }
}
