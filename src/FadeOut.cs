/*
 * Draws a full-screen black texture whose alpha rises from 0 to 1. When alpha reaches 1, it calls
 * a callback once and removes itself the next frame. StartFadeout sets the delay, duration and
 * callback; Update advances the clock, and OnGUI draws with the same progress.
 */
using UnityEngine;

/// <summary>
/// フェードアウトコンポーネント
/// </summary>
public class FadeOut : MonoBehaviour
{
  private bool isTransition = false;
  private bool isFinished = false;
  private float duration = 1;
  private float offset = 0;
  public float progressTime;

  public delegate void OnFinishedEvent();

  private OnFinishedEvent finishedEvent;

  private Texture2D texture;
  // Use this for initialization
  void Start()
  {
    texture = Resources.Load<Texture2D>("Black");
  }

  // Update is called once per frame
  void Update()
  {
    //もう消えてる
    if (isFinished) { Destroy(this); }

    if (isTransition)
    {
      //時間を進める
      progressTime += Time.deltaTime;
      // Alpha is (time - offset) / duration, clamped to 0..1. With offset 0 and duration 0.15,
      // alpha is 0.5 at 0.075 seconds.
      var percent = Mathf.Clamp01((progressTime - offset) / duration);
      if (percent == 1.0f)
      {
        finishedEvent.Invoke();
        isTransition = false;
        isFinished = true;
      }
    }
  }

  void OnGUI()
  {
    var percent = Mathf.Clamp01((progressTime - offset) / duration);
    GUI.color = new Color(0, 0, 0, percent);
    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.texture);
  }

  public void StartFadeout(float offset, float duration, OnFinishedEvent finishedEvent)
  {
    // A call made while a fade is running is ignored.
    if (isTransition) { return; }

    this.offset = offset;
    this.duration = duration;
    progressTime = 0.0f;
    this.finishedEvent = finishedEvent;
    isTransition = true;
  }
}
