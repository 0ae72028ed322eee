using UnityEngine;

public class DeviceInitializer : MonoBehaviour {

	// Use this for initialization
	void Start()
	{
		// The setting stays after the component is gone, so one Start is enough.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Removes only this component, not its GameObject.
		Destroy(this);
	}
	
	// Update is called once per frame
	void Update() {
	
	}
}
