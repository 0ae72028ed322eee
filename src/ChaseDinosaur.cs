/*
 * Drives a dinosaur through a state machine: wandering, turning to face a player, chasing on a
 * NavMeshAgent, pulling the caught player into its mouth, biting, and ending. Assigning mode runs
 * the entry work for each state: sound, BGM, animation, agent setup and parenting the player.
 * Update runs the per-frame method for the current mode, and that method assigns the next mode.
 * chasedPlayer is shared state: Wander or SetFaceMode sets it, and Chase, PlayerMove and later
 * states read it. In auto-player mode the player search and distance checks are skipped, so
 * SetFaceMode and SetChaseMode drive the transitions, and the chase runs faster.
 */
using UnityEngine;

#pragma warning disable 0219
public class ChaseDinosaur : AI {

    public enum Mode
    {
        Wander,
        Facing,
        Chase,
        PlayerMove,
        Bite,
        Idle,
        End
    }

    /// <summary>
    /// NavMeshAgent speeds for the chase. The faster one is used when the global auto-player
    /// setting is on.
    /// </summary>
    private const float chaseSpeed = 5.5f;
    private const float chaseSpeedAtAutoPlayerMode = 9.0f;
    /// <summary>
    /// Seconds spent in Bite before the scene is ended.
    /// </summary>
    private const float MAX_BITE_TIME = 5.0f;

    /// <summary>
    /// init restores these as local position and Euler angles, so Reset puts the dinosaur back
    /// where it began.
    /// </summary>
    public Vector3 startPosition = Vector3.zero;
    public Vector3 startRotation = Vector3.zero;

    private SceneManager _sceneManager;
    private GameObject chasedPlayer;
    private GameObject[] players;

    private Vector3 playerBiteStartPosition;
    private Vector3 playerBiteEndPosition;
    private float playerMoveTimer;

    private GameObject biteTarget;
    private float biteTimer;

    private DinoSounder dSound;

    private float prevBiteAnimTime;

    private bool _notChase;
    [HideInInspector]
    public bool notChase {
        get {
            return _notChase;
        }
        // Setting true also forces Wander, whose per-frame check then does nothing while the flag
        // holds.
        set {
            _notChase = value;
            if (_notChase) { mode = Mode.Wander; }
        }
    }

    private bool _autoPlayerMode;

    private NavMeshAgent _agent;

    private Mode __mode;
    [HideInInspector]
    public Mode mode {
        get {
            return __mode;
        }
        // The entry work runs on every assignment, even of the same value, so reassigning replays
        // sounds and animation. _sceneManager and dSound must already be set, and for Chase so
        // must chasedPlayer.
        set {
            __mode = value;
            switch (__mode)
            {
                case Mode.Wander:
                    if (_sceneManager.isSceneEvent1) { SoundManager.Instance.PlayBGM((int)BGM.BGM_STAGE); }
                    dSound.stopFlag = false;
                    animation.Play("walk");
                    break;
                case Mode.Facing:
                    SoundManager.Instance.PlaySE(2);
                    SoundManager.Instance.PlayBGM((int)BGM.BGM_STAGE);
                    dSound.stopFlag = true;
                    animation.Play("idle");
                    if (_sceneManager.isSceneEvent1)
                    {
                        SceneEvent1 currentScene = _sceneManager.currentScene as SceneEvent1;
                        if (currentScene != null)
                        {
                            currentScene.playerMeetsDinosaur = true;
                        }
                    }
                    break;
                case Mode.Chase:
                    SoundManager.Instance.PlaySE(1);
                    SoundManager.Instance.PlayBGM(1);
                    dSound.stopFlag = false;
                    // The agent is fetched each time Chase starts, because Chase clears it to null
                    // when the bite begins.
                    _agent = GetComponent<NavMeshAgent>();
                    _agent.SetDestination(chasedPlayer.transform.position);

                    if (_autoPlayerMode)
                    {
                        _agent.speed = chaseSpeedAtAutoPlayerMode;
                    }
                    else
                    {
                        _agent.speed = chaseSpeed;
                    }

                    animation["run"].wrapMode = WrapMode.Loop;
                    animation.Play("run");
                    break;
                case Mode.PlayerMove:
                    SoundManager.Instance.StopBGM();
                    SoundManager.Instance.PlaySE(1);
                    dSound.stopFlag = true;
                    animation.Play("idle");

                    //再生中はFpsController無効に
                    if (chasedPlayer != null)
                    {
                        chasedPlayer.GetComponent<PlayerBehaviourBase>().SetNameLabelExplainMode(NameLabel.ExplainMode.None);
                        // Parenting to BiteTarget makes localPosition relative to it. PlayerMove
                        // can then slide the player from where it was caught to (0,-1,0) in the
                        // mouth's space.
                        chasedPlayer.transform.parent = biteTarget.transform;
                        playerBiteStartPosition = chasedPlayer.transform.localPosition;
                        playerBiteEndPosition = new Vector3(0f, -1f, 0f);
                        playerMoveTimer = 0f;

                        // Disables the player's input and motion components, so they do not fight
                        // the scripted move.
                        ScriptActive(false);
                    }
                    break;
                case Mode.Bite:
                    SoundManager.Instance.StopBGM();
                    SoundManager.Instance.PlaySE(0);
                    dSound.stopFlag = true;
                    prevBiteAnimTime = 0f;
                    // PingPong keeps the bite running back and forth, and UpdateBlood counts its
                    // cycles.
                    animation["bite"].wrapMode = WrapMode.PingPong;
                    animation.Play("bite");
                    break;
                case Mode.Idle:
                    SoundManager.Instance.PlaySE(2);
                    SoundManager.Instance.PlayBGM((int)BGM.BGM_STAGE);
                    dSound.stopFlag = true;
                    animation.Play("idle");
                    break;
            }
        }
    }

    protected override void Start()
    {
        // init assigns mode, whose setter uses _sceneManager and dSound, so these lookups must
        // come first.
        base.Start();
        _sceneManager = Utility.GetSceneManager();
        _autoPlayerMode = Utility.GetGlobalSettings().autoPlayerMode;
        players = GameObject.FindGameObjectsWithTag("Player");
        biteTarget = GameObject.Find("BiteTarget");
        dSound = gameObject.GetComponent<DinoSounder>();
        init();
    }

    public void Update()
    {
        switch (mode)
        {
            case Mode.Wander:
                // The base AI update runs only while wandering. Idle has no case here, so nothing
                // runs per frame in that mode.
                base.Update();
                Wander();
                break;
            case Mode.Facing:
                Facing();
                break;
            case Mode.Chase:
                Chase();
                break;
            case Mode.PlayerMove:
                PlayerMove();
                break;
            case Mode.Bite:
                Bite();
                break;
            case Mode.End:
                End();
                break;
        }
    }

    public void Reset()
    {
        init();
    }

    private void init()
    {
        mode = Mode.Wander;
        chasedPlayer = null;
        playerBiteStartPosition = Vector3.zero;
        playerBiteEndPosition = Vector3.zero;
        playerMoveTimer = 0f;
        biteTimer = 0f;
        prevBiteAnimTime = 0f;
        // The backing field is set directly, because the notChase setter would assign Wander a
        // second time.
        _notChase = false;
        transform.localPosition = startPosition;
        transform.eulerAngles = startRotation;
    }


    public void ScriptActive(bool active)
    {
        if (chasedPlayer == null)
        {
            return;
        }

        // Only an object named exactly First Person Controller has its components toggled. Any
        // other chased player is left as it is.
        if (chasedPlayer.name.CompareTo("First Person Controller") == 0)
        {
            FPSInputController fpsInputController = chasedPlayer.GetComponent<FPSInputController>();
            if (fpsInputController != null)
            {
                fpsInputController.enabled = active;
            }

            CharacterMotor characterMotor = chasedPlayer.GetComponent<CharacterMotor>();
            if (characterMotor != null)
            {
                characterMotor.enabled = active;
            }

            // In auto-player mode the CharacterController stays enabled.
            if (!_autoPlayerMode)
            {
                CharacterController characterController = chasedPlayer.GetComponent<CharacterController>();
                if (characterController != null)
                {
                    characterController.enabled = active;
                }
            }
        }
    }

    private void Wander()
    {
        // Outside the first scene event, or while notChase holds, the dinosaur only wanders.
        if (!_sceneManager.isSceneEvent1 || notChase) { return; }

        if (!_autoPlayerMode)
        {
            // 1200 is a squared distance, about 34.6 units. The first player found inside it, in
            // array order, is taken.
            var closeSqrDist = 1200.0f;

            var dinoPos = transform.position;
            
            //プレイヤーを探す
            foreach (var player in players)
            {
                // Players destroyed since Start compare equal to null in Unity and are skipped.
                if (player == null) { continue; }

                var subPos = player.transform.position - dinoPos;

                var distSqr = subPos.sqrMagnitude;

                if (distSqr < closeSqrDist)
                {
                    // The Facing setter does not read chasedPlayer, so setting it on the next line
                    // is enough.
                    mode = ChaseDinosaur.Mode.Facing;
                    chasedPlayer = player;
                    break;
                }
            }
        }
    }

    private void Facing()
    {
        // 方向を計算する
        Quaternion targetRotation = Quaternion.LookRotation(chasedPlayer.transform.position - transform.position);
        // ゆっくりと、ターゲットの方向に回転させる
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * damping);

        if (!_autoPlayerMode)
        {
            // Facing starts below 1200 squared (about 34.6 units) but is dropped only beyond 1400
            // (about 37.4), and the chase starts below 625 (25 units). At 30 units (900) the
            // dinosaur just keeps facing the player.
            float closeSqrRange = 25.0f * 25.0f;
            float maxSqrRange = 1400.0f;
            var delta = chasedPlayer.transform.position - transform.position;
            var distance = delta.sqrMagnitude;

            if (distance < closeSqrRange)
            {
                //追いかけるモードにする。
                mode = ChaseDinosaur.Mode.Chase;
            }
            else if (distance > maxSqrRange)
            {
                mode = ChaseDinosaur.Mode.Wander;
                chasedPlayer = null;
            }
        }
    }

    private void Chase()
    {
        if (_agent != null)
        {
            // The destination is refreshed every frame so the agent follows a moving player.
            _agent.SetDestination(chasedPlayer.transform.position);
        }

        //一定の距離まで近づいたら、噛み付きに移行
        var dist = (chasedPlayer.transform.position - transform.position).sqrMagnitude;

        // Bite range is 10 units, compared as 100 squared.
        if (dist < (10.0f * 10.0f))
        {
            // Clearing the agent stops the destination updates. The PlayerMove setter then reads
            // chasedPlayer and biteTarget.
            _agent = null;
            mode = ChaseDinosaur.Mode.PlayerMove;
            
            if(_autoPlayerMode)
            {
                chasedPlayer.GetComponent<PlayerBehaviourBase>().EndEvent1();
            }
        }
    }

    private void PlayerMove()
    {
        // The factor 2 makes the move take 0.5 seconds. At 60 fps the timer rises about 0.033 a
        // frame and reaches 1 after 30 frames.
        playerMoveTimer += Time.deltaTime * 2.0f;

        if (playerMoveTimer >= 1f)
        {
            if (chasedPlayer != null)
            {
                // Snaps to the exact end point, because the last interpolated frame used a value
                // below 1.
                chasedPlayer.transform.localPosition = playerBiteEndPosition;
                playerBiteStartPosition = playerBiteEndPosition;
                playerBiteEndPosition = new Vector3(playerBiteStartPosition.x, playerBiteStartPosition.y, 7.0f);
            }

            mode = ChaseDinosaur.Mode.Bite;
        }
        else
        {
            if(chasedPlayer != null)
            {
                // Vector3.Slerp interpolates both direction and length, so the path curves around
                // the BiteTarget origin instead of running straight.
                chasedPlayer.transform.localPosition = Vector3.Slerp(playerBiteStartPosition, playerBiteEndPosition, playerMoveTimer);
            }
        }
    }

    private void Bite()
    {
        UpdateBlood();

        biteTimer += Time.deltaTime;

        //血しぶきが消え終わったらシーン遷移
        if (biteTimer >= MAX_BITE_TIME)
        {
            _sceneManager.currentScene.SceneEnd();
            // Assigning the backing field skips the setter, so no sound or animation changes. From
            // now on End runs instead of Bite, so SceneEnd is called only once while blood keeps
            // pulsing.
            __mode = ChaseDinosaur.Mode.End;
        }
    }

    private void End()
    {
        UpdateBlood();
    }

    private void UpdateBlood()
    {
        float animTime = animation["bite"].normalizedTime;
        // ceil(t) - t is what remains to the next whole number. It falls through each cycle and
        // jumps back near 1 when t passes an integer. For example, t 0.95 gives 0.05, then t 1.02
        // gives 0.98, which crosses 0.5 upward and adds 0.9 blood, once per cycle.
        float currentBiteAnimTime = Mathf.Ceil(animTime) - animTime;

        if (prevBiteAnimTime < 0.5f && currentBiteAnimTime >= 0.5f)
        {
            BleedBehavior.BloodAmount += 0.9f;
        }
        prevBiteAnimTime = currentBiteAnimTime;
    }

    public void SetFaceMode(GameObject player)
    {
        // Used in auto-player mode, where Wander never picks a player.
        mode = ChaseDinosaur.Mode.Facing;
        chasedPlayer = player;
    }

    public void SetChaseMode()
    {
        // chasedPlayer must already be set, because the Chase setter passes its position to the
        // agent.
        mode = ChaseDinosaur.Mode.Chase;
    }
}
#pragma warning restore 0219
