using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Draws registered GUI callbacks in priority order, either straight to the screen or, in dual-eye
/// mode, into a texture shown on an object parented to the right camera.
/// </summary>
public class GUIManager : MonoBehaviour {
	public delegate void RenderFunc();
	
	public enum RenderPriority : int {
		TitleScene = 0,
		EventNameLabel = 100,
		EventRemainTime = 200,
		EventExplain = 250,
		EventText = 300,
		EventFadeInOut = 301,
		Operation = 400
	}
	
	public sealed class RenderData {
		public RenderPriority priority;
		public RenderFunc renderFunc;

		public RenderData(RenderPriority priority, RenderFunc renderFunc) {
			this.priority = priority;
			this.renderFunc = renderFunc;
		}
	};
	
	private const float FADE_ALPHA_COEFFICIENT = 0.2f;
	private const float BUTTON_WIDTH = 200.0f;
	private const float BUTTON_HEIGHT 	= 80.0f;
	private const float BUTTON_MARGIN = 10.0f;
	
	public RenderTexture miniMapTexture;
	public Texture2D blackTexture;
	public Camera cameraRight;
	public bool isBlack { get; set; }
	
	private List< RenderData > _renderList = new List< RenderData >();
	private MELVIZAHeadTracker _headTracker;

	private GameObject GUIRenderObject = null;
	private RenderTexture GUIRenderTexture = null;

	// for screen button
	public Texture2D buttonEyeSingle;
	public Texture2D buttonEyeDual;
	public GUIStyle singleButtonStyle;
	public GUIStyle dualButtonStyle;
	private float _screenScale;
	private float _invScreenScale;

	void Awake() {
		// Factors against a 1280-pixel reference width; at 1920 wide, _screenScale is 1.5 and
		// _invScreenScale about 0.667.
		_screenScale = Screen.width / 1280.0f;
		_invScreenScale = 1280.0f / Screen.width;
	}

	void init( bool first ) {
		// Work happens only when first is true, so Reset changes nothing.
		if( first ) {
			_headTracker = GameObject.Find("MELVIZAHeadTracker").GetComponent<MELVIZAHeadTracker>();
			GUIRenderObject = Instantiate(Resources.Load("OVRGUIObjectMain")) as GameObject;

			if(GUIRenderObject != null && GUIRenderTexture == null) {
				int ResWidth = Screen.width;
				int ResHeight = Screen.height;
				GUIRenderTexture = new RenderTexture(ResWidth, ResHeight, 0);
			}

			if(GUIRenderTexture != null && GUIRenderObject != null) {
				GUIRenderObject.renderer.material.mainTexture = GUIRenderTexture;
				var scale = GUIRenderObject.transform.localScale;
				var pos = GUIRenderObject.transform.localPosition;
				var rot = GUIRenderObject.transform.localRotation;
				// Assigning parent keeps the world pose, so the saved local values are restored to
				// apply the prefab's offsets relative to cameraRight.
				GUIRenderObject.transform.parent = cameraRight.transform;
				GUIRenderObject.transform.localScale = scale;
				GUIRenderObject.transform.localRotation = rot;
				GUIRenderObject.transform.localPosition = pos;

				// Hidden until OnGUI first draws in dual-eye mode.
				GUIRenderObject.SetActive(false);
			}
		}
	}

	public void Reset() {
		init( false );
	}

	// Use this for initialization
	void Start () {
		init( true );
	}

	void OnGUI () {
		// Only Repaint events draw the list; layout and input events skip it but still reach the
		// button below.
		if (Event.current.type == EventType.Repaint){
			if (_headTracker.cameraMode == MELVIZAHeadTracker.CameraMode.eSIMPLE) {
				RenderGUI ();
			} else {

				if (GUIRenderObject != null) {
					if (!GUIRenderObject.activeSelf) {
						GUIRenderObject.SetActive (true);
					}
					Vector3 cachedScale = Vector3.one;
					// Backup the GUI original matrix.
					Matrix4x4 cachedMatrix = GUI.matrix;
	
					// In order to assure the GUI rendering in the correct scale.
					// Because instead of 3D GameObjct, what OVRGUIObjectMain re-draw is "Screen Space".
					// But "Screen Space" GUI need an "identity" matrix as the reference.
					GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, cachedScale);
	
					// Cache the current RenderTexture.
					RenderTexture cached = RenderTexture.active;
	
					// If the "rendering destination" is not clean,
					// we might tend to override others' renderings.
					// So we clear all the contents of the "GUI destination".
					//
					// Apply our "GUI destination" (offscreen GUIRenderTexture + GUIRenderObject)
					// Please note that although GUIRenderObject is "in world" we don't render them
					// as 3D object. Instead we simply use "OnGUI" as 2D "ScreenSpace" rendering.
					if (GUIRenderTexture != null && GUIRenderObject.activeSelf) {
						RenderTexture.active = GUIRenderTexture;
						// Clears to transparent unless isBlack, which makes the whole texture
						// opaque black.
						var opacity = isBlack ? 1.0f : 0.0f;
						GL.Clear(false, true, new Color(0.0f, 0.0f, 0.0f, opacity));
					}
					// "RenderGUI()" legacy GUI rendering
					RenderGUI();
	
					// Restore the "rendering destination"
					if (GUIRenderObject.activeSelf) {
						RenderTexture.active = cached;
					}
	
					// Restore the GUI original matrix
					GUI.matrix = cachedMatrix;
				}
			}
		}

		// Position in 1280-wide units, so the scaled matrix below puts the button at the
		// bottom-right with a margin; at 1920x1080 this is 1070, 630.
		var buttonRatioX = Screen.width * _invScreenScale - BUTTON_WIDTH - BUTTON_MARGIN;
		var buttonRatioY = Screen.height * _invScreenScale - BUTTON_HEIGHT - BUTTON_MARGIN;

		var originMatrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one * _screenScale);

		// The style reflects the current mode, and a press toggles it.
		if( GUI.Button(new Rect( buttonRatioX, buttonRatioY, BUTTON_WIDTH, BUTTON_HEIGHT), string.Empty, _headTracker.cameraMode == MELVIZAHeadTracker.CameraMode.eSIMPLE ? singleButtonStyle : dualButtonStyle ) ) {
			_headTracker.ChangeCameraMode();
		}

		GUI.matrix = originMatrix;
	}
	
	public void AddRenderData( RenderPriority priority, RenderFunc renderFunc ) {
		var data = FindRenderData( priority );
		// A second registration for the same priority is ignored and the first callback kept.
		if( data != null ) {
			return;
		}
		
		data = new RenderData( priority, renderFunc );
		_renderList.Add( data );
		
		// Priorities stay unique and sorted ascending, so higher values draw later, on top.
		_renderList.Sort( (RenderData a, RenderData b) => ( int )a.priority - (int)b.priority );
	}
	
	public void RemoveRenderData( RenderPriority priority ) {
		var data = FindRenderData( priority );
		if( data != null ) {
			_renderList.Remove( data );
		}
	}
	
	private RenderData FindRenderData( RenderPriority priority ) {
		return _renderList.Find( delegate(RenderData item) { return item.priority == priority; } );
	}
	
	public void RenderGUI() {
		// Iterates a copy so callbacks may add or remove render data while drawing.
		var array = _renderList.ToArray();
		foreach (RenderData item in array) {
			if( item != null ) {
				item.renderFunc();
			}
		}
	}
	
	public void DrawMiniMap(bool isOVR) {
	}
}
