using UnityEngine;

/// <summary>
/// Switches between a single camera and a left/right pair; currentCamera is the camera of the
/// current mode (the right eye in dual mode, in front of which GUIManager shows the GUI).
/// </summary>
public class MELVIZAHeadTracker : MonoBehaviour {
	public enum CameraMode {
		eSIMPLE,
		eDUAL
	}

	public CameraMode cameraMode;
	public Camera singleCamera;
	public Camera leftCamera;
	public Camera rightCamera;

	public Camera currentCamera {
		get { return cameraMode == CameraMode.eSIMPLE ? singleCamera : rightCamera; }
	}

	public void ChangeCameraMode() {
		cameraMode = cameraMode == CameraMode.eSIMPLE ? CameraMode.eDUAL : CameraMode.eSIMPLE;
		bool single = cameraMode == CameraMode.eSIMPLE;
		singleCamera.enabled = single;
		leftCamera.enabled = !single;
		rightCamera.enabled = !single;
	}
}
