// Stand-in for the GoogleAnalyticsForApps client: records and prints each hit and sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsForApps
{
	public static List<string> Hits = new List<string>();

	readonly string profileId;

	public GoogleAnalyticsForApps(string profileId, string appName, string appVersion, MonoBehaviour owner)
	{
		this.profileId = profileId;
	}

	public void TrackSession(bool start)
	{
		Record(start ? "session start" : "session end");
	}

	/// <summary>The arguments in the order the caller passes them.</summary>
	public void TrackEvent(string category, string label, string action, int value)
	{
		Record(string.Format("event {0} / {1} / {2} / {3}", category, label, action, value));
	}

	void Record(string hit)
	{
		Hits.Add(hit);
		Engine.Out.WriteLine("[analytics {0}] {1}", profileId, hit);
	}
}
