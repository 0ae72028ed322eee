/*
 * Draws a floating two-line name tag (English and Japanese) above an object in the head-tracked
 * camera view, and runs a centred explain panel whose box animates open and shut. Start builds the
 * styles and measured sizes, then registers drawOnGUI with the GUI manager, which calls it back
 * during GUI rendering. drawOnGUI recomputes isShowing each call, and another script reads that
 * flag to pick which label gets enableExplain and its explainMode. DrawExplain runs a per-mode
 * sub-state machine that first closes the current box, then opens the new one, and then draws the
 * steady content.
 */
using UnityEngine;

public class NameLabel : MonoBehaviour {
	/// <summary>
	/// Seconds for the box to grow from zero to full height, or to shrink back. One timer field
	/// serves both directions.
	/// </summary>
	private const float ExplainBoxOpenCloseTime = 0.3f;
	private const float MaxLabelWidth = 280.0f;
	private const float MaxLabelHeight = 280.0f;
	private const float MaxTextureWidth = 280.0f;
	private const float MaxTextureHeight = 280.0f;
	private const float MaxExplainGroupWidth = 290.0f;
	private const float MaxExplainGroupHeight = 290.0f;

    public Vector3 offset = new Vector3(0.0f, -1.0f, 0.0f);
    public float nameLabelWidth = 300.0f;
    public float nameLabelHeight = 20.0f;
    public int id;
    public string japaneseName;
    public string englishName;
    public float visibilityLength;
    public string explainText;
    public ExplainManager.DinosaurType dinosaurType;

	/// <summary>
	/// Rewritten on every drawOnGUI call, so it reflects only the most recent GUI pass.
	/// </summary>
	public bool isShowing { get; private set; }
	public bool enableExplain { get; set; }
	public ExplainMode explainMode
	{
		get { return _explainMode; }
		// Resetting the sub-mode to 0 makes every mode change first run the close animation of
		// whatever box is on screen.
		set { _explainMode = value; _explainSubMode = 0; }
	}


    GUIContent[] _contents = new GUIContent[2];
    GUIStyle[] _styles = new GUIStyle[2];
    Vector2[] _contentsSize = new Vector2[2];

	private GUIManager _guiManager;
	private SceneManager _sceneManager;

	private ExplainMode _explainMode;
	/// <summary>
	/// 0 means the box is closing, 1 means it is opening, and 2 or more means the panel is drawn at
	/// rest.
	/// </summary>
	private int _explainSubMode;

	private float _explainBoxHeight;
	private float _explainBoxOpenCloseTimer;

	private GUIStyle _explainStyle;
	private GUIContent _explainContent;
	private ExplainManager _explainManager;

	private MELVIZAHeadTracker _headTracker;

	public enum ExplainMode
	{
		None,
		ShowText,
		ShowModel,
	}

    void Start()
    {
		_headTracker = GameObject.Find("MELVIZAHeadTracker").GetComponent<MELVIZAHeadTracker>();

		// NameLabel初期化
        _styles[0] = new GUIStyle();
        _styles[0].fontSize = 14;
        _styles[0].fontStyle = FontStyle.Bold;
        _styles[0].normal.textColor = Color.white;

        _styles[1] = new GUIStyle();
        _styles[1].fontSize = 12;
        _styles[1].fontStyle = FontStyle.Bold;
        _styles[1].normal.textColor = Color.white;

		// Applied once in Start, so with the defaults the width becomes 240, the height 16 and the
		// offset y -0.8.
		offset *= 0.8f;
		nameLabelWidth *= 0.8f;
		nameLabelHeight *= 0.8f;

        _contents[0] = new GUIContent();
        _contents[1] = new GUIContent();
        _contents[0].text = englishName;
        _contents[1].text = japaneseName;
        _contentsSize[0] = _styles[0].CalcSize(_contents[0]);
        _contentsSize[1] = _styles[1].CalcSize(_contents[0]);

		// Explain初期化
		_sceneManager = Utility.GetSceneManager();
		_guiManager = Utility.GetGUIManager();
		_explainManager = FindObjectOfType<ExplainManager>();

		// The explain style and content are built only when explaining is enabled in the global
		// settings.
		if(Utility.GetGlobalSettings().isExplainEnabled){

			_explainStyle = new GUIStyle();
			_explainContent = new GUIContent(explainText);
		}

		// Adding id to the base priority gives each label its own slot in the manager's render
		// ordering.
		_guiManager.AddRenderData((GUIManager.RenderPriority)((int)GUIManager.RenderPriority.EventNameLabel + id), drawOnGUI);
    }


	void OnEnable()
	{
		this.enabled = true;
	}

	void OnDisable()
	{
		this.enabled = false;
	}
    
	public void drawOnGUI()
	{
		// Cleared before the early returns, so a disabled label, or one in a scene without name
		// labels, reports false.
		isShowing = false;

        if (!this.enabled)
        {
			return;
		}

		if (!_sceneManager.currentScene.isNameLabelEnabled) 
		{
			return;
		}

		Vector3 v = _headTracker.currentCamera.WorldToScreenPoint (transform.position);
		float distance = Vector3.Distance(SoundManager.Instance.seekObject.transform.position, transform.position);
		// Shown only within visibilityLength of the sound manager's seek object, and only when the
		// screen z is not negative, i.e. the point is not behind the camera.
		if (distance <= visibilityLength && v.z >= 0)
		{
			isShowing = true;

			Vector2 guiPos = GetGUIPoint (_headTracker.currentCamera, this.transform.position + offset);
			DrawTargetName (guiPos);
		}

		// The explain panel does not depend on the visibility test above. It is screen-centred and
		// follows only enableExplain.
		if (enableExplain)
		{
			DrawExplain ();
		}
	}

	private static Vector2 ScreenToGUI(float x, float y)
	{
		// Screen coordinates have y running up from the bottom, while GUI coordinates run down
		// from the top. With a height of 1080, y=100 becomes 980.
		return new Vector2(x, Screen.height - y);
	}

	private static Vector2 GetGUIPoint(Camera camera, Vector3 target)
	{
		Vector3 guiPoint = camera.WorldToScreenPoint(target);
		return ScreenToGUI(guiPoint.x, guiPoint.y);
	}

	private void DrawTargetName(Vector2 screenPos)
	{
		bool isDualView = _headTracker.cameraMode == MELVIZAHeadTracker.CameraMode.eDUAL;
		// Dual view uses the larger style and shifts further left. At width 240 the shift is 312
		// pixels, against 72 in single view.
		int styleIndex = isDualView ? 0 : 1;

		GUI.Label(new Rect(screenPos.x - nameLabelWidth * (isDualView ? 1.3f : 0.3f), screenPos.y, nameLabelWidth, nameLabelHeight), _contents[0], _styles[styleIndex]);
		// The Japanese line sits below the English one by the measured height of the chosen style
		// plus 3 pixels.
		float height = _contentsSize[styleIndex].y + 3.0f;
		GUI.Label(new Rect(screenPos.x - nameLabelWidth * (isDualView ? 1.3f : 0.3f), screenPos.y + height, nameLabelWidth, nameLabelHeight), _contents[1], _styles[styleIndex]);
	}

	private void DrawExplain()
	{
		float halfW = Screen.width * 0.5f;
		float halfH = Screen.height * 0.5f;

		// Each mode walks sub-modes 0→1→2 across frames: close the old box, open the new one, then
		// draw the content.
		switch (_explainMode)
		{
		case ExplainMode.None:

			if(_explainSubMode == 0)
			{
				// None only collapses the box; once the sub-mode passes 0, nothing is drawn.
				CloseGUIBox(halfW, halfH, 0.0f);
			}

			break;

		case ExplainMode.ShowText:

			if(_explainSubMode == 0)
			{
				// The box's target height is the text height wrapped at 280 pixels, plus 10 for
				// the 5-pixel inset above and below.
				CloseGUIBox(halfW, halfH, _explainStyle.CalcHeight(_explainContent, MaxLabelWidth) + 10.0f);
			}
			else if(_explainSubMode == 1)
			{
				OpenGUIBox(halfW, halfH);
			}
			else
			{
				// The 290×290 group is centred on screen, and the box inside it is centred
				// vertically at _explainBoxHeight.
				GUI.BeginGroup(new Rect(halfW - MaxExplainGroupWidth * 0.5f, halfH - MaxExplainGroupHeight * 0.5f, MaxExplainGroupWidth, MaxExplainGroupHeight));
				GUI.Box(new Rect(0.0f, (MaxExplainGroupHeight - _explainBoxHeight) * 0.5f, MaxExplainGroupWidth, _explainBoxHeight), string.Empty);
				GUI.DrawTexture(new Rect(5.0f, (MaxExplainGroupHeight - _explainBoxHeight) * 0.5f + 5.0f, MaxTextureWidth, _explainBoxHeight - 10.0f), _explainManager.blackTexture);
				GUI.Label(new Rect(5.0f, 5.0f, MaxLabelWidth, MaxLabelHeight), _explainContent, _explainStyle);
				GUI.EndGroup();
			}
			break;

		case ExplainMode.ShowModel:

			if(_explainSubMode == 0)
			{
				// The model view always opens to the full group height.
				CloseGUIBox(halfW, halfH, MaxExplainGroupHeight);
			}
			else if(_explainSubMode == 1)
			{
				OpenGUIBox(halfW, halfH);
			}
			else
			{
				GUI.BeginGroup(new Rect(halfW - MaxExplainGroupWidth * 0.5f, halfH - MaxExplainGroupHeight * 0.5f, MaxExplainGroupWidth, MaxExplainGroupHeight));
				GUI.Box(new Rect(0.0f, 0.0f, MaxExplainGroupWidth, MaxExplainGroupHeight), string.Empty);
				// The model's render texture fills the 280×280 area inside a 5-pixel border, drawn
				// without alpha blending.
				GUI.DrawTexture(new Rect(5.0f, 5.0f, MaxTextureWidth, MaxTextureHeight), _explainManager.renderTexture, ScaleMode.StretchToFill, false);
				GUI.EndGroup();
			}

			break;
		}
	}

	private void CloseGUIBox(float halfW, float halfH, float nextBoxHeight)
	{
		// Counts down toward 0. Because the same timer is used by OpenGUIBox, closing starts from
		// wherever opening stopped.
		_explainBoxOpenCloseTimer = Mathf.Clamp(_explainBoxOpenCloseTimer - Time.deltaTime, 0.0f, ExplainBoxOpenCloseTime);

		// Once fully collapsed, the box moves on to opening and stores the height that OpenGUIBox
		// will grow toward. If the timer is already 0, this happens on the first frame.
		if(_explainBoxOpenCloseTimer == 0.0f)
		{
			_explainSubMode++;
			_explainBoxHeight = nextBoxHeight;
		}
		else
		{
			// The height scales with the remaining time. At timer 0.15 and a height of 200 it is
			// 100, so the box top sits at (290−100)/2 = 95.
			float boxHeight = Mathf.Lerp(0.0f, _explainBoxHeight, _explainBoxOpenCloseTimer / ExplainBoxOpenCloseTime);

			GUI.BeginGroup(new Rect(halfW - MaxExplainGroupWidth * 0.5f, halfH - MaxExplainGroupHeight * 0.5f, MaxExplainGroupWidth, MaxExplainGroupHeight));
			GUI.Box(new Rect(0.0f, (MaxExplainGroupHeight - boxHeight) * 0.5f, MaxExplainGroupWidth, boxHeight), string.Empty);
			GUI.DrawTexture(new Rect(5.0f, (MaxExplainGroupHeight - boxHeight) * 0.5f + 5.0f, MaxTextureWidth, boxHeight - 10.0f), _explainManager.blackTexture);
			GUI.EndGroup();
		}
	}

	private void OpenGUIBox(float halfW, float halfH)
	{
		_explainBoxOpenCloseTimer = Mathf.Clamp(_explainBoxOpenCloseTimer + Time.deltaTime, 0.0f, ExplainBoxOpenCloseTime);

		// The sub-mode advances on the frame the timer reaches 0.3. That frame still draws the
		// box, at full height.
		if(_explainBoxOpenCloseTimer == ExplainBoxOpenCloseTime)
		{
			_explainSubMode++;
		}

		float boxHeight = Mathf.Lerp(0.0f, _explainBoxHeight, _explainBoxOpenCloseTimer / ExplainBoxOpenCloseTime);

		GUI.BeginGroup(new Rect(halfW - MaxExplainGroupWidth * 0.5f, halfH - MaxExplainGroupHeight * 0.5f, MaxExplainGroupWidth, MaxExplainGroupHeight));
		GUI.Box(new Rect(0.0f, (MaxExplainGroupHeight - boxHeight) * 0.5f, MaxExplainGroupWidth, boxHeight), string.Empty);
		GUI.DrawTexture(new Rect(5.0f, (MaxExplainGroupHeight - boxHeight) * 0.5f + 5.0f, MaxTextureWidth, boxHeight - 10.0f), _explainManager.blackTexture);
		GUI.EndGroup();
	}
}
