/*
 * In Awake, sets itself as the static instance and builds a child CGoogleAnalytics, then forwards
 * events and session starts and ends to it. _paused starts true, so the first Awake opens a
 * session, and a resume reopens one only after a pause. The static sentInitialTrack sends the
 * launch event once per run even if Awake runs again.
 */
using UnityEngine;

public class GoogleAnalyticsManager : MonoBehaviour
{
	public static GoogleAnalyticsManager instance = null;

    private CGoogleAnalytics ga;

    public string trackingIdForiOS      = "UA-XXXXXXXX-3";
    public string trackingIdForAndroid  = "UA-XXXXXXXX-4";

    public string appname = "UniIcha";
    public string appversion = "1.0.0";
    private bool _paused = true;

    static bool sentInitialTrack;

    void Awake() {
        instance = this;
        if(ga == null) {
            GameObject GAobject = new GameObject("CGoogleAnalytics");
            GAobject.AddComponent<CGoogleAnalytics>();
            GAobject.transform.parent = transform;
            ga = GAobject.GetComponent<CGoogleAnalytics>();

            ga.appname   = appname;
            ga.appversion = appversion;

            // The Android tracking id is used on every platform.
            ga.profileId = trackingIdForAndroid;

            if (_paused)
            {
                ga.analytics.TrackSession(true);
            }
        }

        if (!sentInitialTrack)
        {
            TrackEvent("アプリ起動", "アプリ起動", string.Empty, 0);
            sentInitialTrack = true;
        }
    }

    public void TrackEvent(string _category, string _action, string _label = "", int _value = 0){
        ga.analytics.TrackEvent(_category, _label, _action, _value);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            ga.analytics.TrackSession(false);
        } else if (_paused)
        {
            ga.analytics.TrackSession(true);
        }
        // Saved after the checks so the next resume compares against the previous pause state.
        _paused = pauseStatus;
    }

    void OnApplicationQuit()
    {
        ga.analytics.TrackSession(false);
    }
}
