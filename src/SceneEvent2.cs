/*
 * Runs the second event around the pteranodon ride. SceneStart creates the event text and fades
 * out; then a prompt shows during the STARTING_TIME lead-in, except in auto-player mode. Playing
 * has no timer and waits until the creature calls EventLanded. A closing message stays for
 * LANDED_TIME, then SceneEnd fades in and loads InfoScene.
 */
using UnityEngine;
using System.Collections;

public class SceneEvent2 : SceneBase
{
	const float STARTING_TIME = 6f;
	const float LANDED_TIME = 3f;
	
	public enum MyEventType
	{
		MyEventTypeFadeOut,
		MyEventTypeStarting,
		MyEventTypePlaying,
		MyEventTypeLanded,
		MyEventTypeFadeIn,
		MyEventTypeStartWait,
	}
	
	public GUIManager guiManager = null;
	
	public GameObject tyrannosaurus = null;
	public GameObject pteranodon;
	
	[HideInInspector]
	public MyEventType eventType;
	float passTime = 0f;
	
	/// <summary>
	/// Lets OnEnable restart the scene only after Start has run once.
	/// </summary>
	bool isStarting = false;
	
	public Vector3 titlePosition;
	public Vector3 titleRotation;

	DTGUIText _guiText = null;

	bool _autoPlayerMode = false;

	public override bool isOperationEnabled
	{
		get
		{
			if (eventType == MyEventType.MyEventTypePlaying)
			{
				// Operation is allowed only while the child Pteranodon is in Fly mode.
				GameObject go = pteranodon.transform.FindChild("Pteranodon").gameObject;
				Pteranodon pter = go.GetComponent<Pteranodon>();
				if (pter != null)
				{
					bool isEnabled = pter.mode == Pteranodon.Mode.Fly;
					return isEnabled;
				}
			}
			return false;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		_autoPlayerMode = Utility.GetGlobalSettings().autoPlayerMode;
		SceneStart();
		isStarting = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch(eventType)
		{
		case MyEventType.MyEventTypeFadeOut:
		case MyEventType.MyEventTypeFadeIn:
			break;
			
		case MyEventType.MyEventTypeStarting:
			passTime += Time.deltaTime;
			if (passTime >= STARTING_TIME)
			{
				eventType = MyEventType.MyEventTypePlaying;
				// passTime is not reset here; EventLanded resets it for the Landed countdown.
				_guiText.show = false;
			}
			break;
			
		case MyEventType.MyEventTypePlaying:
			break;
			
		case MyEventType.MyEventTypeLanded:
			passTime += Time.deltaTime;
			if (passTime >= LANDED_TIME)
			{
				_guiText.show = false;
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
	
	public void SceneWait()
	{
		SoundManager.Instance.StopSE();
		eventType = MyEventType.MyEventTypeStartWait;
		passTime = 0f;
	}

	public override void SceneStart()
	{
		// Blood amount is cleared each time the event starts.
		BleedBehavior.BloodAmount = 0.0f;
        _guiText = new DTGUIText(true);
		guiManager.AddRenderData(GUIManager.RenderPriority.EventText, _guiText.DrawText);
		guiManager.Reset();

		eventType = MyEventType.MyEventTypeFadeOut;
		StartFadeOut(OnFadeOutFinished);
	}

	public void EventLanded()
	{
		// Restarting passTime at zero begins the LANDED_TIME countdown.
		eventType = MyEventType.MyEventTypeLanded;
		passTime = 0f;
		_guiText.text = "おつかれさまでした！";
		_guiText.englishText = "Thank you for play.";
		_guiText.show = true;
	}
	
	public override void SceneEnd()
	{
		if (_autoPlayerMode)
		{
			SoundManager.Instance.seekObject.GetComponent<PlayerBehaviourBase>().EndEvent2();
		}
		SoundManager.Instance.StopBGM();
		
		eventType = MyEventType.MyEventTypeFadeIn;
		StartFadeIn(OnFadeInFinished);

		guiManager.RemoveRenderData(GUIManager.RenderPriority.EventText);
		// Update no longer reads _guiText because the state is now FadeIn.
		_guiText = null;
	}
	
	void OnFadeInFinished()
	{
		// Loads another Unity level rather than switching through SceneManager.
		Application.LoadLevel("InfoScene");
	}
	
	void OnFadeOutFinished()
	{
		if (!_autoPlayerMode)
		{
			_guiText.text = "プテラノドンで飛んでみよう！";
			_guiText.englishText = "Catch Pteranodon and fly！";
			_guiText.show = true;
		}
		eventType = MyEventType.MyEventTypeStarting;
		SoundManager.Instance.PlayBGM((int)BGM.BGM_STAGE);

		if (_autoPlayerMode)
		{
			// In auto-player mode the player is started after a 2 s delay.
			StartCoroutine("StartPlayerEvent2");
		}
	}
	
	IEnumerator StartPlayerEvent2()
	{
		yield return new WaitForSeconds(2.0f);
		SoundManager.Instance.seekObject.GetComponent<PlayerBehaviourBase>().StartEvent2();
	}
}
