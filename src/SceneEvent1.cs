/*
 * Runs the first timed event. SceneStart runs on first Start and on each later enable: it sets up
 * the remaining-time display or, in auto-player mode, the two AI dinosaurs, shows the
 * tyrannosaurus, hides the pteranodon and fades out. Afterwards the state goes Starting, then
 * Playing after STARTING_TIME, and at PLAYING_TIME SceneEnd fades in. The fade-in callback moves
 * the player to event2Position, resets the chase dinosaur, swaps the shown creature and changes to
 * Event2.
 */
using UnityEngine;
using System.Collections;

public class SceneEvent1 : SceneBase
{
	const string OVR_ARROW = "OVRArrow";
	const string FIRST_PERSON_ARROW = "FirstPersonArrow";

	public enum MyEventType
	{
		MyEventTypeFadeIn,
		MyEventTypeFadeOut,
		MyEventTypeStartWait,
		MyEventTypeStarting,
		MyEventTypePlaying,
	}
	
	public GameObject miniMapPrefab = null;
	public GUIManager guiManager = null;
	
	[HideInInspector]
	public MyEventType eventType;
	[HideInInspector]
	public float passTime = 0f;
	
	public GameObject tyrannosaurus = null;
	public GameObject pteranodon;
	public GameObject spinosaurus = null;
	public GameObject ankylosaurus = null;
	
	private bool _playerMeetsDinosaur = false;
	public bool playerMeetsDinosaur
	{
		get
		{
			return _playerMeetsDinosaur;
		}
		set
		{
			_playerMeetsDinosaur = value;
		}
	}
	
	/// <summary>
	/// Times are in seconds on passTime, which counts from the end of the fade-out, so PLAYING_TIME
	/// includes the STARTING_TIME lead-in.
	/// </summary>
	public float STARTING_TIME = 6f;
	public float ARROW_DISP_TIME = 90f;
	public float PLAYING_TIME = 180f;
	
	bool isStarting = false;
	
	public Vector3 event2Position;
	public Vector3 event2Rotation;
	
	DTGUIRemainTime _guiRemainTime = null;
	
	bool _autoPlayerMode = false;

	void Awake()
	{

	}
	
	// Use this for initialization
	void Start ()
	{
		_autoPlayerMode = Utility.GetGlobalSettings().autoPlayerMode;
		SceneStart();
		// Set after the first SceneStart because OnEnable runs before Start on the first enable;
		// later enables by SceneManager start the scene again.
		isStarting = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The clock stops while fading or waiting.
		if (eventType != MyEventType.MyEventTypeStartWait &&
		    eventType != MyEventType.MyEventTypeFadeIn &&
		    eventType != MyEventType.MyEventTypeFadeOut)
		{
			passTime += Time.deltaTime;

			if (_guiRemainTime != null)
			{
				// Example: passTime 65.4 gives t = 114, shown as 1 min 54 s.
				int t = (int)(PLAYING_TIME - passTime);
				_guiRemainTime.Update(t / 60, t % 60);
			}
		}
		switch(eventType)
		{
		case MyEventType.MyEventTypeFadeOut:
		case MyEventType.MyEventTypeFadeIn:
			break;
			
		case MyEventType.MyEventTypeStarting:
			if (passTime >= STARTING_TIME)
			{
				eventType = MyEventType.MyEventTypePlaying;
			}
			break;
			
		case MyEventType.MyEventTypePlaying:
			if (passTime >= PLAYING_TIME)
			{
				PlayerBehaviourBase player = GameObject.FindObjectOfType(typeof(PlayerBehaviourBase)) as PlayerBehaviourBase;
				if (player != null)
				{
					player.SetNameLabelExplainMode(NameLabel.ExplainMode.None);
				}
				// SceneEnd switches to FadeIn, so this branch ends the scene once per play.
				SceneEnd();
			}
			break;
		}
	}
	
	void OnEnable()
	{
		if (isStarting)
		{
			SceneStart();
		}
	}

	public override bool isOperationEnabled
	{
		get
		{
			if (eventType == MyEventType.MyEventTypePlaying)
			{
				// Any other state, or a missing ChaseDinosaur, disables operation; name labels
				// follow the same rule.
				ChaseDinosaur cd = tyrannosaurus.GetComponent<ChaseDinosaur>();
				if (cd != null)
				{
					bool isEnabled = cd.mode != ChaseDinosaur.Mode.PlayerMove
							&& cd.mode != ChaseDinosaur.Mode.Bite
							&& cd.mode != ChaseDinosaur.Mode.End;
					return isEnabled;
				}
			}
			return false;
		}
	}

	public override bool isNameLabelEnabled
	{
		get
		{
			return isOperationEnabled;
		}
	}

	public void SceneWait()
	{
		SoundManager.Instance.StopSE();
		// StartWait keeps passTime at zero until SceneStart runs again.
		eventType = MyEventType.MyEventTypeStartWait;
		passTime = 0f;
		_playerMeetsDinosaur = false;
		playerMeetsDinosaur = false;
	}
	
	public override void SceneStart()
	{
		if (!_autoPlayerMode)
		{
			_guiRemainTime = new DTGUIRemainTime(true);
			guiManager.AddRenderData(GUIManager.RenderPriority.EventRemainTime, _guiRemainTime.Draw);
		}
		else
		{
			spinosaurus.GetComponent<AI>().StartEvent1(new Vector3(-12.29428f, -0.06760921f, -20.0f));
			ankylosaurus.GetComponent<AI>().StartEvent1(new Vector3(20.17737f, 0.0f, -13.0f));
		}

		guiManager.Reset();
		
		tyrannosaurus.SetActive(true);
		pteranodon.SetActive(false);
		
		eventType = MyEventType.MyEventTypeFadeOut;
		StartFadeOut(OnFadeOutFinished);
	}
	
	public override void SceneEnd()
	{
		if (_autoPlayerMode)
		{
			SoundManager.Instance.seekObject.GetComponent<PlayerBehaviourBase>().EndEvent1();
		}
		SoundManager.Instance.StopBGM();
		
		eventType = MyEventType.MyEventTypeFadeIn;
		StartFadeIn(OnFadeInFinished);

		if (_guiRemainTime != null)
		{
			guiManager.RemoveRenderData(GUIManager.RenderPriority.EventRemainTime);
			_guiRemainTime = null;
		}
		guiManager.RemoveRenderData(GUIManager.RenderPriority.EventText);
	}
	
	void OnFadeInFinished()
	{
		SceneWait();
		// The player object is detached from any parent before being placed at the Event2 start
		// pose.
		SoundManager.Instance.seekObject.transform.parent = null;
		SoundManager.Instance.seekObject.transform.position = event2Position;
		SoundManager.Instance.seekObject.transform.eulerAngles = event2Rotation;
		// The chase dinosaur is re-enabled and reset before its object is hidden, ready for the
		// next play.
		var cd = tyrannosaurus.GetComponent<ChaseDinosaur>();
		cd.ScriptActive(true);
		cd.Reset();
		
		tyrannosaurus.SetActive(false);
		pteranodon.SetActive(true);
		
		Utility.ChangeScene(SceneManager.SceneType.Event2);
	}
	
	void OnFadeOutFinished()
	{
		if (_guiRemainTime != null)
		{
			_guiRemainTime.show = true;
			_guiRemainTime.Update((int)PLAYING_TIME / 60, (int)PLAYING_TIME % 60);
		}
		eventType = MyEventType.MyEventTypeStarting;
		SoundManager.Instance.PlayBGM((int)BGM.BGM_STAGE);
		if (_autoPlayerMode)
		{
			// Coroutine started by name, giving a 2.5 s delay before the auto player begins.
			StartCoroutine("StartPlayerEvent1");
		}
	}
	
	IEnumerator StartPlayerEvent1()
	{
		yield return new WaitForSeconds(2.5f);
		SoundManager.Instance.seekObject.GetComponent<PlayerBehaviourBase>().StartEvent1();
	}
}
