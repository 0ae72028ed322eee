/*
 * Holds the scene objects and keeps at most one active. ChangeScene deactivates the current one
 * and starts a one-second wait. When Update counts it to zero, the new scene's object is
 * activated, running its Start or OnEnable, and half a second of black follows. Both periods draw
 * a full-screen black texture and set the GUI manager's isBlack. The fade helpers wrap completion
 * so a finished fade-in also restarts that wait.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneManager : MonoBehaviour
{
	const float MaxBlackTimeOnSceneChange = 0.5f;
	const float MaxActiveWaitTime = 1.0f;

	public enum SceneType
	{
		Launch,
		Title,
		Event1,
		Event2,
		eExplain,
	}
	
	public Texture2D blackTexture;
	
	DTGUIFadeInOut _guiFadeInOut = null;
	SceneBase _currentScene = null;
	Dictionary<SceneType, SceneBase> _scenes = null;
	float _drawBlackTimer = 0;
	float _activeWaitTimer = 0;
	GUIManager _guiManager = null;
	
	public SceneBase currentScene
	{
		get
		{
			return _currentScene;
		}
	}
	
	public SceneType currentSceneType
	{
		get;
		set;
	}

	public bool isSceneTitle
	{
		get
		{
			return currentSceneType == SceneType.Title;
		}
	}
	public bool isSceneEvent1
	{
		get
		{
			return currentSceneType == SceneType.Event1;
		}
	}
	public bool isSceneEvent2
	{
		get
		{
			return currentSceneType == SceneType.Event2;
		}
	}

	void Awake()
	{

	}

	// Use this for initialization
	void Start()
	{
		_guiFadeInOut = new DTGUIFadeInOut(blackTexture);
		_guiManager = Utility.GetGUIManager();
		_guiManager.isBlack = true;
		_guiManager.AddRenderData(GUIManager.RenderPriority.EventFadeInOut, _guiFadeInOut.Draw);
		
		// Only these four types have entries, so ChangeScene needs one of them; Launch is shown
		// first.
		_scenes = new Dictionary<SceneType, SceneBase>
		{
			{ SceneType.Launch, transform.FindChild("SceneLaunch").GetComponent<SceneLaunch>() },
			{ SceneType.Title, transform.FindChild("SceneTitle").GetComponent<SceneTitle>() },
			{ SceneType.Event1, transform.FindChild("SceneEvent1").GetComponent<SceneEvent1>() },
			{ SceneType.Event2, transform.FindChild("SceneEvent2").GetComponent<SceneEvent2>() }
		};
		foreach(var kvp in _scenes)
		{
			kvp.Value.isShare = Utility.GetGlobalSettings().isShare;
			// Every scene starts inactive; only the wait in Update activates one.
			kvp.Value.gameObject.SetActive(false);
		}
		
		ChangeScene(SceneType.Launch);
	}

	// Update is called once per frame
	void Update ()
	{
		if (_activeWaitTimer > 0f)
		{
			// Clamping to zero lets the exact equality below detect the end of the wait.
			_activeWaitTimer = Mathf.Clamp(_activeWaitTimer - Time.deltaTime, 0.0f, MaxActiveWaitTime);
			if (_activeWaitTimer == 0f)
			{
				_currentScene.gameObject.SetActive(true);
				_drawBlackTimer = MaxBlackTimeOnSceneChange;
				_guiManager.isBlack = false;
			}
		}
		else if (_drawBlackTimer > 0f)
		{
			_drawBlackTimer = Mathf.Clamp(_drawBlackTimer - Time.deltaTime, 0.0f, MaxBlackTimeOnSceneChange);
		}

		if (_activeWaitTimer > 0f || _drawBlackTimer > 0f)
		{
			_guiManager.isBlack = true;
		}
		else
		{
			_guiManager.isBlack = false;
		}
	}
	
	void OnGUI()
	{
		if (_activeWaitTimer > 0f || _drawBlackTimer > 0f)
		{
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), blackTexture);
			_drawBlackTimer = Mathf.Clamp(_drawBlackTimer - Time.deltaTime, 0.0f, MaxBlackTimeOnSceneChange);
		}
	}

	public void ChangeScene(SceneType sceneType)
	{
		if (_currentScene != null)
		{
			_currentScene.gameObject.SetActive(false);
		}
		// The new scene stays inactive here; Update activates it once the wait ends.
		_currentScene = _scenes[sceneType];
		currentSceneType = sceneType;
		
		_activeWaitTimer = MaxActiveWaitTime;
	}

	public void StartFadeIn(DTGUIFadeInOut.OnFadeInCompletion completion)
	{
		_guiFadeInOut.fadeInCompletion =
			() =>
			{
				if (completion != null)
				{
					completion();
				}
				// The wait is set after completion runs, so a ChangeScene made inside completion
				// still gets the full second.
				_activeWaitTimer = MaxActiveWaitTime;
			};
		_guiFadeInOut.isFadeIn = true;
	}

	public void StartFadeOut(DTGUIFadeInOut.OnFadeOutCompletion completion)
	{
		_guiFadeInOut.fadeOutCompletion = completion;
		_guiFadeInOut.isFadeOut = true;
	}
}
