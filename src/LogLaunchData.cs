/*
 * Counts app launches in PlayerPrefs and reports them to Google Analytics: an installed event on
 * the first launch, then a launched event every time, labelled with the running count.
 */
using UnityEngine;

public class LogLaunchData : MonoBehaviour {

	// Use this for initialization
	void Start () {
        PlayerPrefs.SetInt("AppLaunchedTimes", PlayerPrefs.GetInt("AppLaunchedTimes", 0) + 1);

        // only if first, count install
        if (PlayerPrefs.GetInt("AppLaunchedTimes", 1) == 1)
        {
            // The counter has just been incremented, so it equals 1 only when no earlier launch
            // was stored.
            GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
            GoogleAnalytics.Client.SetEventCategory("game_run");
            GoogleAnalytics.Client.SetEventAction("installed");
            GoogleAnalytics.Client.Send();
        }

        // count launched anyway
        GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
        GoogleAnalytics.Client.SetEventCategory("game_run");
        GoogleAnalytics.Client.SetEventAction("launched");
        GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("AppLaunchedTimes").ToString());  
        GoogleAnalytics.Client.Send();
        
	}
}
