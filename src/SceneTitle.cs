/*
 * Runs the title screen as a state machine. Update ticks the countdown and reads the start input.
 * drawOnGUI, which init registers with the GUI manager, draws the current state and moves to the
 * next one when that state's fade or timer finishes. initState zeroes the shared timer and both
 * alphas before setting the new state's start value, so each ramp begins at a known point. From
 * init the flow goes background fade-in, title fade-in, countdown, then a background fade that
 * calls SetNextScene, which stops the camera animation taken from SoundManager.seekObject, poses
 * that camera and changes scene.
 */
using UnityEngine;

public class SceneTitle : SceneBase {

	private const string moveAnimationName = "Movie Animation";
	private const float SINGLE_CAMERA_SCALE = 2.5f;

	public GUIManager guiManager;
	public Vector3 event1Position;
	public Vector3 event1Rotation;
	public Vector3 event1PositionAtAutoPlayerMode;
	public Vector3 event1RotationAtAutoPlayerMode;
	public AnimationClip moveAnimation;
    public HUDCountDown.Params countDownParams;

	[HideInInspector]
	public TITLE_STATE state;

	private GameObject moveCamera;
	private float waitTimer;		//使いまわし
	private float fadeAlpha;		//使いまわし
	/// <summary>
	/// Phase fed to a sine in routineMain, moving between MainBgFadeMinimum and MainBgFadeMaximum;
	/// it is not used as an alpha directly.
	/// </summary>
	private float loopFadeAlpha;
	/// <summary>
	/// True while loopFadeAlpha is rising, false while it is falling.
	/// </summary>
	private bool mainBgFadeDirection;
	public float logoMelvizaAppearTime = 1.0f;
	public float logoMelvizaWaitTime = 1.0f;
	public float blackBgFadeInTime = 1.0f;
	public float MainItemsFadeInTime = 1.0f;
	public float MainBgFadeBothTime = 1.0f;
	public float MainBgFadeMinimum = 0.4f;
	public float MainBgFadeMaximum = 0.5f;
	public float ControllertAppearTime = 10.0f;
	public float pushTextTime = 0.5f;
	/// <summary>
	/// Indexed by IMAGE_TYPE; scaleListOVR holds a per-image scale at the same index.
	/// </summary>
	public Texture2D[] titleImages = new Texture2D[5];
	public float[] scaleListOVR = new float[5];
	private float _commonScale = 1.0f;

	/// <summary>
	/// Controller pages already shown: at 0 the next CONTROLLER timeout replays the page fade-in,
	/// at 1 it fades out to the next scene.
	/// </summary>
	private int pageCounter;
	/// <summary>
	/// Set at the end of Start, so OnEnable runs SceneStart again only on later re-enables.
	/// </summary>
	private bool isStarting;
	private bool autoPlayerMode;

	private HUDCountDown	_countDown;
	private float			_titlePosY;
	private float			_copyrightPosY;
	private MELVIZAHeadTracker _headTracker;

    public bool screenTouched { private get; set; }

	private enum IMAGE_TYPE
	{
		IMAGE_MELVIZA,
		IMAGE_PUSH,
		IMAGE_COPYLIGHT,
		IMAGE_TITLE,
		IMAGE_BG,
		IMAGE_CONTROLLER1,
		IMAGE_CONTROLLER2
	}

	private enum CENTER_TYPE
	{
		CENTER_CENTER,
		CENTER_VERTICAL,
		CENTER_HORIZONTAL
	}

	public enum TITLE_STATE
	{
		STATE_MELVIZA_LOGO_FADEIN,
		STATE_MELVIZA_LOGO,
		STATE_MELVIZA_LOGO_FADEOUT,
		STATE_FADE_IN_BG,
		STATE_FADE_IN_MAINITEMS,
        STATE_COUNTDOWN,
		STATE_MAIN,
		STATE_CONTROLLER_OUT,
		STATE_CONTROLLER_IN,
		STATE_CONTROLLER,
		STATE_FADE_OUT,
		STATE_FADE_OUT_SKIP_TUTORIAL,
		STATE_END
	}

    public override bool isOperationEnabled
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Derives layout from the screen width against a 1280-pixel base; a 1920-wide screen gives
    /// _commonScale 1.5 and fscale 0.75.
    /// </summary>
    void Awake()
    {
		// ALT OFFリサイズ目標サイズ
		_commonScale = Screen.width / 1280.0f;

		// センターオフセット計算
		float fscale = Screen.width/1280.0f * 0.5f;
		// Negative, so the title is drawn above the vertical centre by a quarter of its OVR-scaled
		// height.
		_titlePosY = -titleImages[(int)IMAGE_TYPE.IMAGE_TITLE].height * scaleListOVR[(int)IMAGE_TYPE.IMAGE_TITLE] *0.25f;

		float baseY = titleImages[(int)IMAGE_TYPE.IMAGE_TITLE].height * scaleListOVR[(int)IMAGE_TYPE.IMAGE_TITLE] * 0.25f + countDownParams.numbers[0].height * fscale * 0.25f;
		_copyrightPosY = baseY + countDownParams.numbers[0].height * fscale * 0.75f;

		// The start image is shifted left by a quarter of its scaled width, and the digits are
		// mirrored to the right of centre plus half a digit width.
		countDownParams.startCenterOffset.x = -countDownParams.start.width * fscale * 0.25f;
		countDownParams.startCenterOffset.y = baseY;
		countDownParams.numberCenterOffset.x = countDownParams.startCenterOffset.x * -1 + countDownParams.numbers[0].width * fscale * 0.5f;
		countDownParams.numberCenterOffset.y = baseY;

		_countDown = new HUDCountDown( countDownParams, fscale );
    }

	void Start()
	{
		// Found by object name; its camera mode decides whether the countdown and title are drawn
		// through the enlarged single-camera matrix.
		_headTracker = GameObject.Find("MELVIZAHeadTracker").GetComponent<MELVIZAHeadTracker>();
		SceneStart();
		isStarting = true;
		// Read once here; it skips the controller pages on a start press and selects the
		// auto-player camera pose in SetNextScene.
		autoPlayerMode = Utility.GetGlobalSettings().autoPlayerMode;
	}

    void Update()
    {
		// Bound lazily because init clears moveCamera and the player registers itself with
		// SoundManager in its own Start; each rebind adds and plays the camera clip again.
		if (moveCamera == null)
		{
            moveCamera = SoundManager.Instance.seekObject;
			moveCamera.animation.AddClip(moveAnimation, moveAnimationName);
			moveCamera.animation.Play(moveAnimationName);
		}

		switch (state)
		{
		case TITLE_STATE.STATE_COUNTDOWN:
			_countDown.Update();
			break;

		// Start input is read only in STATE_MAIN; shared play or auto-player mode goes straight to
		// the final fade and skips the controller pages.
		case TITLE_STATE.STATE_MAIN :
			if (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Start"))
			{
				if (isShare || autoPlayerMode)
				{
				    initState(TITLE_STATE.STATE_FADE_OUT_SKIP_TUTORIAL);
				}
				else
				{
					initState(TITLE_STATE.STATE_CONTROLLER_OUT);
				}
				// Music stops as soon as start is pressed, before any fade begins.
				SoundManager.Instance.StopBGM();
				SoundManager.Instance.PlaySE(3);
			}
			break;
		}
    }

	void OnGUI()
	{

	}

    void OnEnable()
    {
        // On first activation Unity calls OnEnable before Start, so this guard leaves the first
        // init to Start.
        if (isStarting)
        {
            SceneStart();
        }
    }

    public override void SceneStart()
    {
        init();
    }

    public override void SceneEnd()
    {
    }

    private void init()
    {
        // drawOnGUI draws every state and advances most of them, so nothing moves past
        // STATE_FADE_IN_BG until the GUI manager calls it.
        guiManager.AddRenderData(GUIManager.RenderPriority.TitleScene, drawOnGUI);

        // Entry begins at the background fade; the logo states lead into this state after their
        // own fade-out.
        initState(TITLE_STATE.STATE_FADE_IN_BG);
        SoundManager.Instance.PlayBGM(2);

        // Resetting these lets a re-enabled scene show both controller pages again and pick up the
        // camera again.
        pageCounter = 0;
        moveCamera = null;
        mainBgFadeDirection = false;
    }

    private void initState(TITLE_STATE next)
    {
		// Every transition zeroes the shared timer and both alphas first, so the cases below set
		// only values that start above zero.
		waitTimer = 0.0f;
		loopFadeAlpha = 0.0f;
		fadeAlpha = 0.0f;
        state = next;
        switch (state)
        {
            case TITLE_STATE.STATE_MELVIZA_LOGO_FADEIN:
                {
                    break;
                }
            case TITLE_STATE.STATE_MELVIZA_LOGO:
                {
                    break;
                }
            case TITLE_STATE.STATE_MELVIZA_LOGO_FADEOUT:
                {
                    fadeAlpha = 1.0f;
                    break;
                }
            case TITLE_STATE.STATE_FADE_IN_BG:
                {
                    fadeAlpha = 1.0f;
                    break;
                }
            case TITLE_STATE.STATE_COUNTDOWN:
                {
                    // The countdown calls OnCountDownCompletion when it ends, which leads to the
                    // final fade and the scene change.
                    screenTouched = false;
                    _countDown.StartCountDown(OnCountDownCompletion);
                    break;
                }
            case TITLE_STATE.STATE_FADE_IN_MAINITEMS:
                {
					// STATE_COUNTDOWN zeroes this again, so on routineMain's first frame the value
					// drops below the minimum and snaps back to MainBgFadeMinimum.
					loopFadeAlpha = MainBgFadeMinimum;
                    break;
                }
			case TITLE_STATE.STATE_CONTROLLER_OUT:
				{
					break;
				}
			case TITLE_STATE.STATE_CONTROLLER_IN:
				{
					// CONTROLLER_IN fades the background overlay from 1 down to 0.
					fadeAlpha = 1.0f;
					break;
				}
			case TITLE_STATE.STATE_CONTROLLER:
				{
					break;
				}
			case TITLE_STATE.STATE_FADE_OUT:
				{
					break;
				}
			case TITLE_STATE.STATE_FADE_OUT_SKIP_TUTORIAL:
				{
					break;
				}
        }
    }

    private void OnCountDownCompletion()
    {
        initState(TITLE_STATE.STATE_FADE_OUT_SKIP_TUTORIAL);
    }

    /// <summary>
    /// GUI描画
    /// </summary>
    public void drawOnGUI()
    {
        // Each handler below both draws its state and advances it using the last frame's duration.
        float deltaTime = Time.deltaTime;

		switch (state)
        {
            case TITLE_STATE.STATE_MELVIZA_LOGO_FADEIN:
                {
                    appearLogoMelviza(deltaTime);
                    break;
                }
            case TITLE_STATE.STATE_MELVIZA_LOGO:
                {
                    waitLogoMelviza(deltaTime);
                    break;
                }
            case TITLE_STATE.STATE_MELVIZA_LOGO_FADEOUT:
                {
                    disAppearLogoMelviza(deltaTime);
                    break;
                }
            case TITLE_STATE.STATE_FADE_IN_BG:
                {
                    fadeinBlackBG(deltaTime);
                    break;
                }
			case TITLE_STATE.STATE_FADE_IN_MAINITEMS:
				{
					fadeinMainItems(deltaTime);
					break;
				}
            case TITLE_STATE.STATE_COUNTDOWN:
                {
                    routineMain();

                    // The matrix scales by 2.5 and shifts by -0.75 of the screen size, which keeps
                    // the screen centre in place: x = 2.5·(w/2) − 0.75·w = w/2.
                    if (_headTracker.cameraMode == MELVIZAHeadTracker.CameraMode.eSIMPLE)
                    {
                        Matrix4x4 prev = GUI.matrix;
                        GUI.matrix = Matrix4x4.TRS(new Vector3(-Screen.width * 0.5f * 1.5f, -Screen.height * 0.5f * 1.5f, 0.0f), Quaternion.identity, Vector3.one * SINGLE_CAMERA_SCALE);

                        _countDown.Draw();

                        // Restored so drawing that follows is not scaled.
                        GUI.matrix = prev;
                    }
                    else
                    {
                        _countDown.Draw();
                    }
		            break;
                }
			case TITLE_STATE.STATE_MAIN:
                {
					routineMain();
					break;
                }
			// All four controller states share one handler, which branches on state itself.
			case TITLE_STATE.STATE_CONTROLLER_OUT:
			case TITLE_STATE.STATE_CONTROLLER_IN:
			case TITLE_STATE.STATE_CONTROLLER:
			case TITLE_STATE.STATE_FADE_OUT:
				{
					controllerDraw(deltaTime);
					break;
				}
			// Entered from the countdown callback or a start press; raises the background alpha
			// from 0 until it reaches MainBgFadeMaximum.
			case TITLE_STATE.STATE_FADE_OUT_SKIP_TUTORIAL:
				{
					fadeoutBlackBG(deltaTime);
					break;
				}
		}
    }

    /// <summary>
    /// 背景描画
    /// </summary>
    /// <param name="alpha">不透明度</param>
    private void drawBG(float alpha)
    {
        // The alpha goes through GUI.color, and the previous colour is restored so later draws are
        // unaffected.
        Color oldcolor = GUI.color;
        GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), titleImages[(int)IMAGE_TYPE.IMAGE_BG]);
        GUI.color = oldcolor;
    }

    /// <summary>
    /// 画像描画
    /// </summary>
    /// <param name="imgType"></param>
    /// <param name="pos"></param>
    /// <param name="ctype"></param>
    /// <param name="alpha"></param>
    private void drawTexture(IMAGE_TYPE imgType, Vector2 pos, CENTER_TYPE ctype, float alpha)
    {
        drawTexture(imgType, pos, ctype, alpha, 1.0f);
    }

    /// <summary>
    /// The size is the texture size times scaleListOVR, _commonScale and scale. On a centred axis
    /// pos is an offset from centre, otherwise an absolute coordinate. On a 1920×1080 screen with a
    /// scale product of 1.5, a 400×100 texture becomes 600×150, and CENTER_CENTER with pos (0,-50)
    /// draws it at x 660, y 415.
    /// </summary>
    private void drawTexture(IMAGE_TYPE imgType, Vector2 pos, CENTER_TYPE ctype, float alpha, float scale)
    {
        Color oldcolor = GUI.color;
        GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha);

        Texture tex = titleImages[(int)imgType];

		float scaleratio = scaleListOVR[(int)imgType] * _commonScale * scale;
        float width = tex.width * scaleratio;
        float height = tex.height * scaleratio;
        float posX = pos.x;
        float posY = pos.y;
        if ((ctype == CENTER_TYPE.CENTER_CENTER) ||
            (ctype == CENTER_TYPE.CENTER_HORIZONTAL))
        {
            posX = pos.x + (Screen.width - width) / 2;
        }
        if ((ctype == CENTER_TYPE.CENTER_CENTER) ||
            (ctype == CENTER_TYPE.CENTER_VERTICAL))
        {
            posY = pos.y + (Screen.height - height) / 2;
        }
        GUI.DrawTexture(new Rect(posX, posY, width, height), tex);
        GUI.color = oldcolor;
    }

    private void appearLogoMelviza(float addTime)
    {
        drawBG(1.0f);
        drawTexture(IMAGE_TYPE.IMAGE_MELVIZA, new Vector2(0,0), CENTER_TYPE.CENTER_CENTER, fadeAlpha);

        // Speed is 1/logoMelvizaAppearTime per second, and the clamp stops the alpha at 1 so the
        // check below fires.
        fadeAlpha = Mathf.Clamp01(fadeAlpha + (addTime / logoMelvizaAppearTime));

        if (fadeAlpha >= 1.0f)
        {
            initState(TITLE_STATE.STATE_MELVIZA_LOGO);
        }
    }

    private void waitLogoMelviza(float addTime)
    {
        drawBG(1.0f);
        drawTexture(IMAGE_TYPE.IMAGE_MELVIZA, new Vector2(0,0), CENTER_TYPE.CENTER_CENTER, 1.0f);

        // Holds the logo fully opaque for logoMelvizaWaitTime seconds.
        waitTimer += addTime;
        if (waitTimer >= logoMelvizaWaitTime)
        {
            initState(TITLE_STATE.STATE_MELVIZA_LOGO_FADEOUT);
        }
    }

    private void disAppearLogoMelviza(float addTime)
    {
        drawBG(1.0f);
        drawTexture(IMAGE_TYPE.IMAGE_MELVIZA, new Vector2(0,0), CENTER_TYPE.CENTER_CENTER, fadeAlpha);

        // Starts at 1 from initState and falls to 0 over logoMelvizaAppearTime.
        fadeAlpha = Mathf.Clamp01(fadeAlpha - (addTime / logoMelvizaAppearTime));

        if (fadeAlpha <= 0.0f)
        {
            initState(TITLE_STATE.STATE_FADE_IN_BG);
        }
    }

    private void fadeinBlackBG(float addTime)
    {
        drawBG(fadeAlpha);

        // Starts at 1 from initState and stops at MainBgFadeMinimum rather than 0; with the
        // default one-second time, going from 1 to 0.4 takes 0.6 s.
        fadeAlpha = Mathf.Clamp01(fadeAlpha - (addTime / blackBgFadeInTime));

		if (fadeAlpha <= MainBgFadeMinimum)
        {
            initState(TITLE_STATE.STATE_FADE_IN_MAINITEMS);
        }
    }

    private void fadeoutBlackBG(float addTime)
    {
        drawBG(fadeAlpha);

        // Starts at 0 from initState; with defaults the background reaches MainBgFadeMaximum of
        // 0.5 after 0.5 s.
        fadeAlpha = Mathf.Clamp01(fadeAlpha + (addTime / blackBgFadeInTime));

		if (fadeAlpha >= MainBgFadeMaximum)
        {
            // SetNextScene sets STATE_END, so this handler stops running.
            SetNextScene();
        }
    }

    private void drawMainItems(float alpha = 1.0f)
    {
        if (_headTracker.cameraMode == MELVIZAHeadTracker.CameraMode.eSIMPLE)
        {
            //シングルカメラ仕様
            Matrix4x4 prev = GUI.matrix;
            GUI.matrix = Matrix4x4.TRS(new Vector3(-Screen.width * 0.5f * 1.5f, -Screen.height * 0.5f * 1.5f, 1f), Quaternion.identity, Vector3.one * SINGLE_CAMERA_SCALE);
            drawTexture(IMAGE_TYPE.IMAGE_TITLE, new Vector2(0, _titlePosY), CENTER_TYPE.CENTER_CENTER, alpha);
            GUI.matrix = prev;

            GL.InvalidateState(); //GLにyが反転してる状態をキャンセルしてもらう、ため直しの意味合い
            drawTexture(IMAGE_TYPE.IMAGE_COPYLIGHT, new Vector2(0, Screen.height - titleImages[(int)IMAGE_TYPE.IMAGE_COPYLIGHT].height * scaleListOVR[(int)IMAGE_TYPE.IMAGE_COPYLIGHT] * _commonScale * 3.0f), CENTER_TYPE.CENTER_HORIZONTAL, alpha);
        }
        else
        {
            // Other camera modes use the offsets computed in Awake for both images.
            drawTexture(IMAGE_TYPE.IMAGE_TITLE, new Vector2(0, _titlePosY), CENTER_TYPE.CENTER_CENTER, alpha);
            drawTexture(IMAGE_TYPE.IMAGE_COPYLIGHT, new Vector2(0, _copyrightPosY), CENTER_TYPE.CENTER_CENTER, alpha);
        }
    }

    private void fadeinMainItems(float addTime)
    {
		drawBG(MainBgFadeMinimum);

		drawMainItems(fadeAlpha);

        fadeAlpha = Mathf.Clamp01(fadeAlpha + (addTime / MainItemsFadeInTime));

        if (fadeAlpha >= 1.0f)
        {
            initState(TITLE_STATE.STATE_COUNTDOWN);
        }
    }

    private void routineMain()
    {
        Color oldcolor = GUI.color;
        // Alpha is |sin(2π·loopFadeAlpha)|; as loopFadeAlpha moves between 0.4 and 0.5 (defaults),
        // the alpha goes from about 0.59 down to 0 and back.
        GUI.color = new Color(1.0f, 1.0f, 1.0f, Mathf.Abs(Mathf.Sin(Mathf.PI * 2 * loopFadeAlpha)));
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), titleImages[(int)IMAGE_TYPE.IMAGE_BG]);
        GUI.color = oldcolor;

        drawMainItems();

        float deltaTime = Time.deltaTime;
		// loopFadeAlpha ping-pongs at 1/MainBgFadeBothTime per second and is clamped at each end
		// where the direction flips; with defaults each 0.1-wide leg takes 0.1 s.
		if (mainBgFadeDirection == true) 
		{
			loopFadeAlpha += deltaTime / MainBgFadeBothTime;
			if (loopFadeAlpha >= MainBgFadeMaximum)
			{
				loopFadeAlpha = MainBgFadeMaximum;
				mainBgFadeDirection = false;
			}
		} 
		else 
		{
			loopFadeAlpha -= deltaTime / MainBgFadeBothTime;
			if (loopFadeAlpha <= MainBgFadeMinimum)
			{
				loopFadeAlpha = MainBgFadeMinimum;
				mainBgFadeDirection = true;
			}
		}

        // Wraps back to 0 on reaching twice pushTextTime, which is every 1 s with defaults.
        waitTimer += deltaTime;
        if (waitTimer >= (pushTextTime * 2.0f))
        {
            waitTimer = 0.0f;
        }
    }

	private void controllerDraw(float addTime)
	{
		// CONTROLLER_OUT draws over what is already on screen; the other controller states first
		// paint an opaque background.
		if (state != TITLE_STATE.STATE_CONTROLLER_OUT)
		{
			Color oldcolor = GUI.color;
			GUI.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), titleImages[(int)IMAGE_TYPE.IMAGE_BG]);
			GUI.color = oldcolor;
		}

		// Each page stays up for ControllertAppearTime. The first timeout sets pageCounter to 1
		// and replays the fade-in, and the second fades out to the next scene.
		if (state == TITLE_STATE.STATE_CONTROLLER)
		{
			waitTimer += addTime;
			if (waitTimer >= ControllertAppearTime)
			{
				if (pageCounter == 0)
				{
					pageCounter = 1;
					initState(TITLE_STATE.STATE_CONTROLLER_IN);
				}
				else
				{
					initState(TITLE_STATE.STATE_FADE_OUT);
				}
			}
		}
		else if ((state == TITLE_STATE.STATE_CONTROLLER_OUT) || (state == TITLE_STATE.STATE_CONTROLLER_IN) || (state == TITLE_STATE.STATE_FADE_OUT))
		{
			drawBG(fadeAlpha);
			// OUT and FADE_OUT raise fadeAlpha from 0 over MainItemsFadeInTime; IN lowers it from
			// 1 over blackBgFadeInTime.
			if ((state == TITLE_STATE.STATE_CONTROLLER_OUT) || (state == TITLE_STATE.STATE_FADE_OUT))
			{
				fadeAlpha = Mathf.Clamp01(fadeAlpha + (addTime / MainItemsFadeInTime));
				if (fadeAlpha >= 1.0f)
				{
					if (state == TITLE_STATE.STATE_CONTROLLER_OUT)
					{
						initState(TITLE_STATE.STATE_CONTROLLER_IN);
					}
					else
					{
						SetNextScene();
					}
				}
			}
			else
			{
				fadeAlpha = Mathf.Clamp01(fadeAlpha - (addTime / blackBgFadeInTime));
				if (fadeAlpha <= 0.0f)
				{
					initState(TITLE_STATE.STATE_CONTROLLER);
				}
			}
		}
	}

	void SetNextScene()
	{
		// The clip is stopped and removed before the pose is set, so the animation no longer
		// drives the camera transform.
		moveCamera.animation.Stop(moveAnimationName);
		moveCamera.animation.RemoveClip(moveAnimationName);
		if (autoPlayerMode)
		{
			moveCamera.transform.position = event1PositionAtAutoPlayerMode;
			moveCamera.transform.eulerAngles = event1RotationAtAutoPlayerMode;
		}
		else
		{
			moveCamera.transform.position = event1Position;
			moveCamera.transform.eulerAngles = event1Rotation;
		}
		// drawOnGUI has no case for STATE_END, and the render callback is removed before the scene
		// changes.
		state = TITLE_STATE.STATE_END;
        guiManager.RemoveRenderData(GUIManager.RenderPriority.TitleScene);
		Utility.ChangeScene(SceneManager.SceneType.Event1);
	}
}
