/*
 * Averages per-frame rates over each updateInterval and shows the result as a label in the
 * top-left corner.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;

	private float accum;
	private int frames;
	private float timeleft;
	private string fpsText;
 
	private void Start() {
		timeleft = updateInterval;
	}

	private void Update() {
		timeleft -= Time.deltaTime;
		// Each frame adds its own rate, for example 1 / 0.02 = 50 at normal time scale, and the
		// sum is later divided by the frame count.
		accum += Time.timeScale/Time.deltaTime;
		++frames;

		if (timeleft <= 0.0d)
		{
			float fps = accum / frames;
			string format = string.Format("{0:F2} FPS", fps);
			fpsText = format;

			timeleft = updateInterval;
			accum=0.0f;
			frames=0;
		}
	}

	private void OnGUI() {
		GUI.Label(new Rect(0.0f, 0.0f, 100.0f, 100.0f), fpsText);
	}
}
