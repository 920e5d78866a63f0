/*
 * Static bridge to an Android Java class for step counts and local notifications, plus a Unix-time
 * helper; Initialize must run first, otherwise getSteps returns -1 and notifications are silently
 * dropped.
 */
using UnityEngine;
using System;

public class FitnessAPI : MonoBehaviour {
    static AndroidJavaClass jc;

    public static void Initialize(){
        if (jc == null) {
            jc = new AndroidJavaClass ("talmevia.mywalkinggarden.StepMeter");
        }
    }

    public static int getSteps(double from, double to) {
        int steps = -1;
        if (jc != null) {
            // From = Timestamp from of initial
            // To = Timestamp to of end
            steps = jc.CallStatic<int> ("getSteps", from, to);
        }
        return steps;
    }

    public static void scheduleLocalNotification(double sinceNow, string message) {
        if (jc != null) {
            jc.CallStatic ("scheduleLocalNotification", sinceNow, message);
        }
    }
    public static double getTimeStampNow() {
        DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // Seconds since 1970-01-01 UTC, the form callers pass to getSteps.
        return (DateTime.UtcNow - epoch).TotalSeconds;
    }
}
