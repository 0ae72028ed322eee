/*
 * Player base behaviour with two jobs. Update picks the nearest visible name label inside a view
 * cone, and the Explain button or Space cycles that label through None, ShowText and ShowModel.
 * SetNameLabelExplainMode then toggles player movement and the dinosaur models to match. In
 * auto-player mode, the event methods create a nested controller that walks the player along a
 * list of nodes, advanced by UpdateAutoPlayer.
 */
using UnityEngine;

public class PlayerBehaviourBase : MonoBehaviour {
	public AutoPlayerNodeParam autoPlayerNodeParam1;
	public AutoPlayerNodeParam autoPlayerNodeParam2;

	protected SceneManager _sceneManager;

	private NameLabel[] _nameLabels;
	private NameLabel _currentExplainNameLabel;

	protected bool _isExplainEnabled;
	protected float _showExplainDistanceSqrMagnitude;
	protected float _showExplainAngleDot;

	private ExplainManager _explainManager;
	private MELVIZAHeadTracker _headTracker;

	protected bool _isAutoPlayerMode;
	private PlayerAutoMoveController _playerAutoMoveController;


	protected virtual void Start() {
		_sceneManager = Utility.GetSceneManager();
		_headTracker = GameObject.Find("MELVIZAHeadTracker").GetComponent<MELVIZAHeadTracker>();

		var gs = Utility.GetGlobalSettings();
		_isExplainEnabled = gs.isExplainEnabled;
		// Precomputed so the checks in Update avoid square roots and trig. A distance of 5 becomes
		// 25, and an angle of 60° becomes a dot threshold of 0.5.
		_showExplainDistanceSqrMagnitude = Mathf.Pow(gs.showExplainDistance, 2.0f);
		_showExplainAngleDot = Mathf.Cos(gs.showExplainAngle * Mathf.Deg2Rad);

		_isAutoPlayerMode = gs.autoPlayerMode;

		// In auto mode the controller stops driving the character, since the node walker moves the
		// transform directly. Otherwise the node parameter objects are destroyed.
		if (_isAutoPlayerMode) {
			GetComponent<CharacterController>().enabled = false;
			
        } else {
			Destroy(this.autoPlayerNodeParam1.gameObject);
			Destroy(this.autoPlayerNodeParam2.gameObject);
		}
        

		// Only the labels found at Start are ever considered by Update.
		_nameLabels = FindObjectsOfType<NameLabel>();
		_explainManager = FindObjectOfType<ExplainManager>();
	}

	protected virtual void Update()
	{
		if (!_isExplainEnabled)
		{
			return;
		}

		if (!_sceneManager.currentScene.isNameLabelEnabled)
		{
			return;
		}

		// While the selected label is in any mode other than None, selection is frozen and only
		// the mode-cycling input is handled.
		if(_currentExplainNameLabel != null)
		{
			if(Input.GetButtonDown("Explain") || Input.GetKeyDown(KeyCode.Space))
			{
				switch(_currentExplainNameLabel.explainMode)
				{
				case NameLabel.ExplainMode.None:
					SetNameLabelExplainMode(NameLabel.ExplainMode.ShowText);
					break;
				case NameLabel.ExplainMode.ShowText:
					SetNameLabelExplainMode(NameLabel.ExplainMode.ShowModel);
					break;
				case NameLabel.ExplainMode.ShowModel:
					SetNameLabelExplainMode(NameLabel.ExplainMode.None);
					break;
				}
			}

			if(_currentExplainNameLabel.explainMode != NameLabel.ExplainMode.None)
			{
				return;
			}
		}

		_currentExplainNameLabel = null;
		var minSqrMagnitude = Mathf.Infinity;

		// Among showing labels, the nearest one within range and inside the view cone is chosen,
		// and its enableExplain is set.
		foreach (NameLabel nameLabel in _nameLabels)
		{
			nameLabel.enableExplain = false;

			if (!nameLabel.isShowing)
			{
				continue;
			}

			var forward = _headTracker.currentCamera.transform.TransformDirection(Vector3.forward);
			var toOther = nameLabel.transform.position - _headTracker.currentCamera.transform.position;

			var dist = toOther.sqrMagnitude;
			// Only strictly farther labels are skipped, so on equal distances the later label in
			// the array wins.
			if (minSqrMagnitude < dist)
			{
				continue;
			}

			if (dist > _showExplainDistanceSqrMagnitude)
			{
				continue;
			}

			var dot = Vector3.Dot(forward, toOther.normalized);
			// A label is accepted when the cosine of its angle from camera forward is at least the
			// threshold. With 60° that is 0.5 or more.
			if (dot < _showExplainAngleDot)
			{
				continue;
			}

			minSqrMagnitude = dist;
			_currentExplainNameLabel = nameLabel;
			_currentExplainNameLabel.enableExplain = true;
		}
	}

	/// <summary>
	/// Does nothing when no label is selected.
	/// </summary>
	public void SetNameLabelExplainMode(NameLabel.ExplainMode mode)
	{
		if (_currentExplainNameLabel == null) {
			return;
		}

		_currentExplainNameLabel.explainMode = mode;

		switch(_currentExplainNameLabel.explainMode) {
		case NameLabel.ExplainMode.ShowText:

			// Opening the text disables the CharacterController, and ShowModel leaves it off, so
			// the player stays still through the text and model steps.
			var characterController = GetComponent<CharacterController>();
			if (characterController != null) {
				characterController.enabled = false;
			}

			break;

		case NameLabel.ExplainMode.ShowModel:

			_explainManager.SetActiveDinosaur(true, _currentExplainNameLabel.dinosaurType);
			break;

		case NameLabel.ExplainMode.None:

			// Closing hides every dinosaur model and gives movement back, except in auto mode,
			// where the controller stays disabled.
			_explainManager.SetActiveDinosaurAll(false);

			var characterController2 = GetComponent<CharacterController>();
			if (characterController2 != null && !_isAutoPlayerMode) {
				characterController2.enabled = true;
			}

			break;
		}
	}
	/// <summary>
	/// Starts walking from the first node of the first parameter set. The new controller begins at
	/// index -1, so SetNextNode moves it to 0.
	/// </summary>
	public void StartEvent1() {
		if (_isAutoPlayerMode) {//Autoプレーヤーモードでは、自動でキャラクターが移動し始める
			_playerAutoMoveController = new PlayerAutoMoveController (this.autoPlayerNodeParam1);
			_playerAutoMoveController.SetNextNode (transform);
		}
	}

	/// <summary>
	/// Dropping the controller stops automatic movement, because UpdateAutoPlayer returns early
	/// while it is null.
	/// </summary>
	public void EndEvent1() {
		if (_isAutoPlayerMode) {//Autoプレーヤーモードでは、キャラクターWalk-In終了時に自動移動制御を終了
			_playerAutoMoveController = null;
		}
	}

	public void StartEvent2() {
		if (_isAutoPlayerMode) {//Autoプレーヤーモードでは、自動でキャラクターが移動し始める
			_playerAutoMoveController = new PlayerAutoMoveController (this.autoPlayerNodeParam2);
			_playerAutoMoveController.SetNextNode (transform);
		}
	}

	public void EndEvent2() {
		if (_isAutoPlayerMode) {//Autoプレーヤーモードでは、キャラクターWalk-In終了時に自動移動制御を終了
			_playerAutoMoveController = null;
		}
	}

	/// <summary>
	/// Update in this class does not call this. Each call advances the walker by one frame.
	/// </summary>
	protected virtual void UpdateAutoPlayer() {
		
		if (null == _playerAutoMoveController) {
			return;
		}
		_playerAutoMoveController.Update(transform);
	}


	/// <summary>
	/// A per-frame state machine. Move runs until the player arrives, then the node's command
	/// decides what follows. The face and chase states immediately turn into Wait, and Wait moves
	/// on to the next node when its timer ends.
	/// </summary>
	private class PlayerAutoMoveController {
		public enum Status{
			Idle,
			Wait,
			Move,
			CommandDinoFace,
			CommandDinoChase,
			RideOnPtera
		}

		private float moveSpeed;
		private float waitTimer;
		private AutoPlayerNodeParam.Command command;
		private int currentNodeIndex;

		private Vector3 initPosition;
		private Vector3 targetPosition;
		private Vector3 moveDirection;
		private bool rotateForward;

		private Quaternion targetRotation;

		private AutoPlayerNodeParam _autoPlayerNodeParam;

		public Status status{get; set;}
		public PlayerAutoMoveController(AutoPlayerNodeParam param) {
			_autoPlayerNodeParam = param;

			currentNodeIndex = -1;
			status = Status.Idle;
		}

		/// <summary>
		/// The arrays for speeds, wait times, commands and rotation are indexed in step with nodes,
		/// so each must be at least as long as nodes. Past the last node the walker sits Idle.
		/// </summary>
		public void SetNextNode(Transform transform) {
			currentNodeIndex = this.currentNodeIndex + 1;
			if (currentNodeIndex == _autoPlayerNodeParam.nodes.Length) {
				//ノードの最後になったら待機状態になる
				status = Status.Idle;
				return;
			}
			GameObject node = _autoPlayerNodeParam.nodes [currentNodeIndex];
			moveSpeed = _autoPlayerNodeParam.moveSpeeds [currentNodeIndex];
			waitTimer = _autoPlayerNodeParam.waitTimesAtArrived [currentNodeIndex];
			command = _autoPlayerNodeParam.commandsAtArrived [currentNodeIndex];
			rotateForward = _autoPlayerNodeParam.rotateForward[currentNodeIndex];
			targetPosition = node.transform.position;
			// Both points are flattened to y=0, so the direction and facing are horizontal only.
			targetPosition.y = 0f;
			initPosition = transform.position;
			initPosition.y = 0f;
			moveDirection = (targetPosition - initPosition).normalized;
			targetRotation = Quaternion.LookRotation (targetPosition - initPosition);
			status = Status.Move;
		}

		public void Update(Transform transform) {
			switch (this.status) {
			case Status.Idle:
				Idle (transform);
				break;
			case Status.Move:
				Move (transform);
				break;
			case Status.Wait:
				Wait (transform);
				break;
			case Status.CommandDinoFace:
				DinoFaceAndWait (transform);
				break;
			case Status.CommandDinoChase:
				DinoChase (transform);
				break;
			case Status.RideOnPtera:
				DinoChase (transform);
				break;
			}
		}

		private void Idle(Transform transform) {
			//何もしない
		}
		private void Move(Transform transform) {
			// The target takes the player's current height, so only x and z are moved.
			var targetDynamicPosition = new Vector3 (targetPosition.x, transform.position.y, targetPosition.z);
			transform.position = Vector3.MoveTowards (transform.position, targetDynamicPosition, moveSpeed * Time.deltaTime);
			if (rotateForward) {
				transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 1.5f);
			}

			// Arrival counts when the squared distance is under 0.2, i.e. within about 0.45 units.
			// The new state runs its first step in the same frame.
			if ((targetDynamicPosition - transform.position).sqrMagnitude < 0.2f) {
				switch (command) {
				case (AutoPlayerNodeParam.Command.Wait) :
					status = Status.Wait;
					Wait (transform);
					break;
				case AutoPlayerNodeParam.Command.DinoFaceAndWait:
					status = Status.CommandDinoFace;
					DinoFaceAndWait (transform);
					break;
				case AutoPlayerNodeParam.Command.DinoChase:
					status = Status.CommandDinoChase;
					DinoChase (transform);
					break;
				case AutoPlayerNodeParam.Command.RideOnPtera:
					status = Status.RideOnPtera;
					RideOnPtera (transform);
					break;
				}
			}
		}

		/// <summary>
		/// The wait time is consumed frame by frame. A wait of 0 moves on at once.
		/// </summary>
		private void Wait(Transform transform) {
			waitTimer -= Time.deltaTime;
			if (waitTimer <= 0.0f) {
				SetNextNode (transform);
			}
		}

		private void DinoFaceAndWait(Transform transform) {
			_autoPlayerNodeParam.chaseDinosaur.SetFaceMode (transform.gameObject);
			status = Status.Wait;
			Wait (transform);
		}

		private void DinoChase(Transform transform) {
			_autoPlayerNodeParam.chaseDinosaur.SetChaseMode ();
			status = Status.Wait;
			Wait (transform);
		}

		/// <summary>
		/// Hands the player to the pteranodon and stays Idle, so no further nodes follow.
		/// </summary>
		private void RideOnPtera(Transform transform) {
			_autoPlayerNodeParam.pteranodon.SetPlayerRideOnPteranodon (transform.gameObject);
			status = Status.Idle;
		}
	}
}
