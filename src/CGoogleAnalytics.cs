/*
 * Holds a lazily created GoogleAnalyticsForApps. Reading analytics connects on first use when
 * autoConnect is set, and Connect never replaces an existing connection.
 */
using UnityEngine;

public class CGoogleAnalytics : MonoBehaviour
{
	public string appname;
	public string appversion = "0.0.1";
	public string profileId;
	
	public bool autoConnect = true;
	
	
	private GoogleAnalyticsForApps m_ga;
	public GoogleAnalyticsForApps analytics {
		get {
			if(m_ga == null && autoConnect) {//if is not connected and autoConnect return a new connection
				Connect ();
			}
			return m_ga;
		}
	}
	
	public void Connect(){
		if(m_ga == null)
		{
			m_ga = new GoogleAnalyticsForApps(profileId, appname, appversion, this);
		}
	}
}
