/*
 * Carries a caught player on a flying creature, using a state machine. Catching happens by the
 * trigger or by SetPlayerRideOnPteranodon, and either way switches off the player's controls. The
 * player turns toward a point on the Bip01 bone, jumps there in a two-part arc, turns to yaw 90
 * and is parented to the bone. The creature then takes off and flies by copying each frame's
 * movement of tweenObject, which iTween moves along "mobile_path". When that tween ends it lands,
 * tells a current SceneEvent2, and returns to Idle; the mode setter runs entry actions, Update the
 * per-frame work.
 */
using UnityEngine;

public class Pteranodon : MonoBehaviour
{
	const string FIRST_PERSON_CONTROLLER = "First Person Controller";
	const string OVR_PLAYER_CONTROLLER = "OVRPlayerController";
	const float PLAYER_ROTATE_TARGET_Y = 90f;
	/// <summary>
	/// Durations in seconds for the iTween path move: entry 0 is used when flight starts, and each
	/// later entry replaces the duration when tweenObject reaches node pathIndex, so speed can
	/// change node by node.
	/// </summary>
	static float[] TIMES = {50f, 50f, 25f, 15f, 12f, 25f, 40f, 45f, 15f, 12f, 20f, 35f, 45f, 45f, 45f, 45f};
	static Vector3 PLAYER_JUMP_TARGET = new Vector3(1f, 0f, 2f);
	
	public enum Mode
	{
		Idle,
		PlayerBeforeJump,
		PlayerJumping,
		PlayerAfterJump,
		TakeOff,
		Fly,
		Landing
	}
	
	public GameObject tweenObject = null;
	public iTweenPath tweenPath = null;
	
	SceneManager _sceneManager = null;
	GameObject player = null;
	int pathIndex = 0;
	float updateTime = 0;
	
	// PlayerBeforeJump,PlayerJumping
	Vector3 startPos = Vector3.zero;
	Vector3 halfPos = Vector3.zero;
	Vector3 endPos = Vector3.zero;
	
	bool isPlayerFall = false;
	bool _autoPlayerMode = false;
	
	Mode __mode;
	[HideInInspector]
	public Mode mode
	{
		get
		{
			return __mode;
		}
		// Assigning a mode runs that mode's entry actions at once, even if the value is unchanged,
		// so assigning the same mode twice repeats them.
		set
		{
			__mode = value;
			switch(__mode)
			{
			case Mode.Idle:
				break;
				
			case Mode.PlayerBeforeJump:
				{
					Transform bip01 = transform.FindChild("pter_Dummy").FindChild("Bip01");
					Vector3 start = player.transform.position;
					Vector3 end = bip01.TransformPoint(PLAYER_JUMP_TARGET);
					// Apex of the jump is halfway across and 1.5 times the height difference above
					// the start: for start y 0 and end y 2 it is at y 3. When both heights are
					// equal the apex stays at start height.
					Vector3 half = start + (end - start) / 2.0f;
					half.y = start.y + (end.y - start.y) * 1.5f;
					
					startPos = start;
					halfPos = half;
					endPos = end;
					
					updateTime = 0f;
				}
				break;
				
			case Mode.PlayerJumping:
				updateTime = 0f;
				isPlayerFall = false;
				SoundManager.Instance.StopBGM();
				break;
				
			case Mode.PlayerAfterJump:
				updateTime = 0f;
				isPlayerFall = false;
				SoundManager.Instance.PlaySE((int)SE.SE_PLAY);
				break;
				
			case Mode.TakeOff:
				animation.Play("takeOff");
				SoundManager.Instance.PlaySE((int)SE.SE_FLAPPING1);
				break;
				
			case Mode.Fly:
				pathIndex = 1;
				prevTargetPosition = tweenObject.transform.position;
				iTween.MoveTo(tweenObject, iTween.Hash(
								"path", iTweenPath.GetPath("mobile_path"),
								"time", TIMES[0],
								"easetype", iTween.EaseType.linear,
								"oncompletetarget", gameObject,
	 							"oncomplete", "OnMoveComplete",
								"lookahead", 0.05f,
	 							"orienttopath", false,
								"looktime", 0,
								"movetopath", true,
								"cutin", 0f
				));
				animation.Play("flying");
				SoundManager.Instance.PlayBGM((int)BGM.BGM_PTERANODON);
				break;
				
			case Mode.Landing:
				animation.Play("landing");
				SoundManager.Instance.StopBGM();
				SoundManager.Instance.PlaySE((int)SE.SE_POYON);
				break;
			}
		}
	}
	
	void Awake()
	{

	}

	// Use this for initialization
	void Start ()
	{
		_sceneManager = Utility.GetSceneManager();
		_autoPlayerMode = Utility.GetGlobalSettings().autoPlayerMode;
		init();
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch(mode)
		{
		case Mode.Idle:
			break;
			
		case Mode.PlayerBeforeJump:
			{
				// Flattening the direction keeps the player upright, turning only about the
				// vertical axis.
				Vector3 dir = endPos - startPos;
				dir.y = 0;
				
				Quaternion rotation = Quaternion.LookRotation(dir);
				// With updateTime as the Slerp factor the turn takes about one second; the check
				// below then snaps to the exact rotation before jumping.
				player.transform.rotation = Quaternion.Slerp(player.transform.rotation, rotation, updateTime);
				if (updateTime >= 1f)
				{
					player.transform.rotation = rotation;
					mode = Mode.PlayerJumping;
				}
				updateTime += Time.deltaTime;
			}
			break;
			
		case Mode.PlayerJumping:
		{
				if (!isPlayerFall)
				{
					// The rising half runs at double speed (about 0.5 s); the falling half below
					// runs four times as fast (about 0.25 s).
					player.transform.position = Vector3.Lerp(startPos, halfPos, updateTime);
					updateTime += Time.deltaTime * 2;
					
					if (updateTime >= 1f)
					{
						isPlayerFall = true;
						// The apex becomes the start of the fall, and the excess over 1 carries
						// over: updateTime 1.03 becomes 0.03 so no time is lost.
						startPos = halfPos;
						updateTime -= 1f;
					}
				}
				else
				{
					player.transform.position = Vector3.Lerp(startPos, endPos, updateTime);
					updateTime += Time.deltaTime * 4;
					if (updateTime >= 1f)
					{
						updateTime = 0f;
						mode = Mode.PlayerAfterJump;
					}
				}
			}
			break;
			
		case Mode.PlayerAfterJump:
			{
				// LerpAngle takes the short way round, so a yaw of 350 turns up through 360 toward
				// 90 rather than back through 180.
				float yaw = Mathf.LerpAngle(player.transform.localEulerAngles.y, PLAYER_ROTATE_TARGET_Y, updateTime);
				Vector3 angles = player.transform.localEulerAngles;
				angles.y = yaw;
				player.transform.localEulerAngles = angles;
				
				if (updateTime >= 1f)
				{
					// Parenting to the bone makes the player follow its animation; the local
					// position is then reset to the seat offset.
					Transform bip01 = transform.FindChild("pter_Dummy").FindChild("Bip01");
					player.transform.parent = bip01;
					player.transform.localPosition = PLAYER_JUMP_TARGET;
					mode = Mode.TakeOff;
				}
				updateTime += Time.deltaTime * 2;
			}
			break;
			
		case Mode.TakeOff:
			if (!animation.IsPlaying("takeOff"))
			{
				mode = Mode.Fly;
			}
			SetPlayerLookOrientation();
			break;
			
		case Mode.Fly:
			Fly();
			break;
			
		case Mode.Landing:
			if (!animation.IsPlaying("landing"))
			{
				var scene = _sceneManager.currentScene as SceneEvent2;
				if (scene != null)
				{
					scene.EventLanded();
				}
				mode = Mode.Idle;
			}
			SetPlayerLookOrientation();
			break;
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		// Catching by touch works only in the Event2 scene and outside auto-player mode;
		// SetPlayerRideOnPteranodon starts the same sequence without a trigger.
		if (!_sceneManager.isSceneEvent2)
		{
			return;
		}
		
		if (_autoPlayerMode)
		{
			return;
		}
		
		if (IsPlayer(collider.gameObject))
		{
			player = collider.gameObject;
			ScriptActive(false);
			mode = Mode.PlayerBeforeJump;
		}
	}
	
	public void SetPlayerRideOnPteranodon(GameObject player)
	{
		this.player = player;
		ScriptActive(false);
		mode = Mode.PlayerBeforeJump;
	}
	
	/// <summary>
	/// Switches this object's box colliders, so the trigger cannot catch again. For the
	/// first-person controller it also switches input, motor and, outside auto-player mode, the
	/// CharacterController. player must already be set, since its name is read.
	/// </summary>
	public void ScriptActive(bool active)
	{
		BoxCollider[] colliders = GetComponents<BoxCollider>();
		foreach (BoxCollider bc in colliders)
		{
			bc.enabled = active;
		}
		
		if (IsFirstPersonController(player))
		{
			FPSInputController fic = player.GetComponent<FPSInputController>();
			if (fic != null)
			{
				fic.enabled = active;
			}
			CharacterMotor cm = player.GetComponent<CharacterMotor>();
			if (cm != null)
			{
				cm.enabled = active;
			}
			if (!_autoPlayerMode)
			{
				CharacterController c = player.GetComponent<CharacterController>();
				if (c != null)
				{
					c.enabled = active;
				}
			}
		}
		else
		{
			
		}
		
	}
	
	public void Reset()
	{
		iTween.Stop();
		init();
	}
	
	Vector3 prevTargetPosition = Vector3.zero;
	public Vector3 startPosition = Vector3.zero;
	public Vector3 startRotation = Vector3.zero;
	
	void init()
	{
		transform.localPosition = startPosition;
		transform.eulerAngles = startRotation;
		
		player = null;
		prevTargetPosition = Vector3.zero;
		pathIndex = 0;
		updateTime = 0f;
		
		// PlayerBeforeJump
		startPos = Vector3.zero;
		halfPos = Vector3.zero;
		endPos = Vector3.zero;
		
		isPlayerFall = false;
		
		mode = Mode.Idle;
		
		tweenObject.transform.localPosition = new Vector3(-90f, 12f, -8.5f);
		tweenObject.transform.eulerAngles = new Vector3(0f, PLAYER_ROTATE_TARGET_Y, 0f);
	}
	
	void Fly()
	{
		// Once tweenObject is within 4 units of node pathIndex (squared distance at most 16), the
		// tween restarts from its current percentage with duration TIMES[pathIndex]. Reaching node
		// 2 switches to 25 s; the bounds keep both indexes in range.
		if (pathIndex < tweenPath.nodeCount && pathIndex < TIMES.Length)
		{
			var targetPos = tweenPath.nodes[pathIndex];
			float distance = (tweenObject.transform.position - targetPos).sqrMagnitude;
			
			if (distance <= 16f)
			{
				float percentage = iTween.GetPercentage(tweenObject);
				iTween.Stop(tweenObject);
				iTween.MoveTo(tweenObject, iTween.Hash(
								"path", iTweenPath.GetPath("mobile_path"),
								"time", TIMES[pathIndex],
								"easetype", iTween.EaseType.linear,
								"oncompletetarget", gameObject,
	 							"oncomplete", "OnMoveComplete",
								"lookahead", 0.05f,
	 							"orienttopath", false,
								"looktime", 0,
								"movetopath", true,
								"cutin", percentage
				));
				
				pathIndex++;
				
				SoundManager.Instance.PlaySE((int)SE.SE_FLAPPING2);
			}
		}
		
		// The creature moves by tweenObject's displacement, not to its position, so the offset
		// between them stays as it was when flight began.
		Vector3 step = tweenObject.transform.position - prevTargetPosition;
		transform.position += step;
		prevTargetPosition = tweenObject.transform.position;
		
		// Steps of 0.1 units or less are skipped so LookRotation never gets a zero or jittery
		// direction.
		if (step.sqrMagnitude > 0.01f)
		{
			Quaternion rotation = Quaternion.LookRotation(step);
			tweenObject.transform.rotation = Quaternion.Slerp(tweenObject.transform.rotation, rotation, Time.deltaTime * 5f);
			transform.rotation = tweenObject.transform.rotation;
		}
		
		SetPlayerLookOrientation();
	}
	
	void SetPlayerLookOrientation()
	{
		// Slerp by deltaTime*4 eases the player toward the creature's forward direction over
		// several frames; player must be set.
		Vector3 dir = transform.TransformDirection(Vector3.forward);
		Quaternion rot = Quaternion.LookRotation(dir);
		player.transform.rotation = Quaternion.Slerp( player.transform.rotation, rot, Time.deltaTime * 4.0f );
	}
	
	public void OnMoveComplete()
	{
		mode = Mode.Landing;
	}
	
	bool IsPlayer(GameObject obj)
	{
		return IsFirstPersonController(obj) || IsOVRPlayerController(obj);
	}
	
	bool IsFirstPersonController(GameObject obj)
	{
		return obj.name.CompareTo(FIRST_PERSON_CONTROLLER) == 0;
	}
	
	bool IsOVRPlayerController(GameObject obj)
	{
		return obj.name.CompareTo(OVR_PLAYER_CONTROLLER) == 0;
	}
}
