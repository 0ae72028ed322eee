/*
 * Animates a crowd member in a loop. It idles for a random half to one second, then plays a laugh
 * or a rally at a random speed, then idles again. Assigning mode starts the matching clip at
 * animSpeed, so animSpeed must be set before mode. Update watches the idle timer or the playing
 * clip to know when to go back to idle.
 */
using UnityEngine;

public class CrowdMENS : MonoBehaviour {

    private enum Mode
    {
        Idle,
        Laugh,
        Rally
    }

    private const string ANIM_RALLY = "rally";
    private const string ANIM_LAUGH = "laugh";
    private const string ANIM_IDLE = "weightshiftidle";

    private float idleTime;
    private float animSpeed;
    private Mode __mode;
    private Mode mode {
        get { 
            return __mode; 
        }
        set {
            __mode = value;
            switch(__mode)
            {
                case Mode.Idle:
                    break;
                case Mode.Laugh:
                    animation[ANIM_LAUGH].speed = animSpeed;
                    animation.CrossFade(ANIM_LAUGH, 0.2f);
                    break;
                case Mode.Rally:
                    animation[ANIM_RALLY].speed = animSpeed;
                    animation.CrossFade(ANIM_RALLY, 0.2f);
                    break;
            }
        }
    }

    private float rallyAnimEndTime;
    private static bool seeded;

	// Use this for initialization
	void Start () {
        // The first member to start seeds Unity's global Random from the clock's milliseconds (0 to
        // 999), which affects every other caller; the rest draw on from that seed.
        if (!seeded)
        {
            seeded = true;
            Random.seed = System.DateTime.Now.Millisecond;
        }
        // A rally counts as finished 28% into the clip, measured in clip seconds: for a 4-second
        // clip, at 1.12 seconds.
        rallyAnimEndTime = animation[ANIM_RALLY].length * 0.28f; //歓声のアニメ終了時間
        SetIdle(false);
        animation[ANIM_LAUGH].wrapMode = WrapMode.Once;
        animation[ANIM_RALLY].wrapMode = WrapMode.Once;

    }
	
	// Update is called once per frame
	void Update () {
        switch(mode)
        {
            case Mode.Idle:
                idleTime -= Time.deltaTime;
                if(idleTime <= 0.0f)
                {
                    SetNextAnimation();
                }
                break;
            case Mode.Laugh:
                if(!animation.IsPlaying(ANIM_LAUGH))
                {
                    // With changeAnim false, only the mode and timer are reset; no idle clip is
                    // started here.
                    SetIdle(true, false);
                }
                break;
            case Mode.Rally:
                if(animation[ANIM_RALLY].time >= rallyAnimEndTime)
                {
                    SetIdle(true);
                }
                break;
        }
	}

    private void SetIdle(bool isCrossFade, bool changeAnim = true)
    {
        mode = Mode.Idle;
        idleTime = Random.Range(0.5f, 1.0f);
        if(changeAnim)
        {
            if (isCrossFade)
            {
                animation.CrossFade(ANIM_IDLE, 0.2f);
            }
            else {
                animation.Play(ANIM_IDLE);
            }
        }
    }

    private void SetNextAnimation()
    {
        // Range(0, 2) on ints returns 0 or 1, giving even odds. A laugh plays at 0.7 to 1.3 times
        // speed, a rally at 1.0 to 1.5.
        if(Random.Range(0, 2) == 0)
        {
            animSpeed = Random.Range(0.7f, 1.3f);
            mode = Mode.Laugh;
        }
        else {
            animSpeed = Random.Range(1.0f, 1.5f);
            mode = Mode.Rally;
        }
    }
}
