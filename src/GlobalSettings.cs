/*
 * Holds inspector-set flags and explain thresholds that other components read; Awake caps the
 * frame rate at 30.
 */
using UnityEngine;

public class GlobalSettings : MonoBehaviour {
	public bool isShare;
	public bool isExplainEnabled;
	public bool autoPlayerMode;
	public float showExplainDistance = 10.0f;
	public float showExplainAngle = 20.0f;

	void Awake () {
		Application.targetFrameRate = 30;
	}
}
