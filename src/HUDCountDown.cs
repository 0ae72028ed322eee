/*
 * Plays a countdown that shows each number texture in turn, from the last array entry down to the
 * first, over a fixed start image. Each number fades in for 0.25 s while shrinking from
 * maxNumberScale to defaultNumberScale, holds for 0.5 s, then fades out while shrinking toward
 * zero. After the first entry's fade-out, the completion callback runs. The owner must call Update
 * every frame to advance the timer and mode, and Draw to render the current mode.
 */
using UnityEngine;
using System;

public class HUDCountDown {

	public delegate void OnCountDownCompletion();

	private enum Mode : int {
		Disable,
		FadeIn,
		Idle,
		FadeOut
	}

	[Serializable]
	public class Params {
		public Texture2D[] numbers;
		public Texture2D start;
		public Vector2 startCenterOffset = Vector2.zero;
		public Vector2 numberCenterOffset = Vector2.zero;
		public float maxNumberScale = 2.0f;
		public float defaultNumberScale = 1.0f;
		
	}


	private const float FADE_TIME = 0.25f;

	private const float IDLE_TIME = 0.5f;

	private Params _params;
	private OnCountDownCompletion _completion;

	private float _timer;
	private int _numberImageIndex;
	private float _invFadeTime;

	private Mode _mode;
	/// <summary>
	/// Setting a fade or idle mode adds that phase's length to the timer instead of replacing it,
	/// so the overshoot left when Update crosses zero carries into the next phase.
	/// </summary>
	private Mode mode {
		get {
			return _mode;
		}
		set {
			_mode = value;
			switch( _mode ) {
			case Mode.FadeIn:
			case Mode.FadeOut:
				_timer += FADE_TIME;
				break;
			case Mode.Idle:
				_timer += IDLE_TIME;
				break;
			}
		}
	}

	/// <summary>
	/// Scales against a 1280-wide reference, then halves the result: a 1920-wide screen gives 1920
	/// / 1280 * 0.5 = 0.75.
	/// </summary>
	public HUDCountDown(Params param) : this(param, Screen.width / 1280.0f * 0.5f)
	{}
	private float _baseScale = 1.0f;

	public HUDCountDown(Params param, float baseScale) {
		_params = param;
		_invFadeTime = 1.0f / FADE_TIME;

		_baseScale = baseScale;
	}

	public void StartCountDown(OnCountDownCompletion completion) {
		// A countdown already running ignores new starts and keeps its first completion.
		if ( mode != Mode.Disable ) {
			return;
		}

		_numberImageIndex = _params.numbers.Length - 1;
		_completion = completion;
		SetNextMode();
	}

	/// <summary>
	/// Can be called at any time to cut the countdown short; the callback still runs once, since it
	/// is cleared after the call. Disable adds no time, and the next start resets the timer to
	/// zero.
	/// </summary>
	public void EndCountDown() {
		if ( _completion != null ) {
			_completion();
		}

		_completion = null;
		mode = Mode.Disable;
	}

	public void Update() {
		if ( mode == Mode.Disable ) {
			return;
		}

		_timer -= Time.deltaTime;
		if ( _timer <= 0.0f ) {
			SetNextMode();
		}
	}

	public void Draw() {
		if ( mode == Mode.Disable ) {
			return;
		}

		switch( mode ) {
		case Mode.FadeIn:
			DrawFadeIn();
			break;
		case Mode.Idle:
			DrawIdle();
			break;
		case Mode.FadeOut:
			DrawFadeOut();
			break;
		}
	}

	private void DrawStart() {
		var texture = _params.start;

		float width = texture.width * _baseScale;
		float height = texture.height * _baseScale;
		float x = ( Screen.width - width ) * 0.5f + _params.startCenterOffset.x;
		float y = ( Screen.height - height ) * 0.5f + _params.startCenterOffset.y;

		GUI.DrawTexture( new Rect( x, y, width, height ), texture );
	}

	private void DrawFadeIn() {
		DrawStart();

		// The timer counts down, so ratio goes from 1 to 0: with 0.125 s left, alpha is 0.5, and
		// with scales 2 and 1 the number is drawn at 1.5 times its size.
		float ratio = _timer * _invFadeTime;
		float alpha = 1.0f - ratio;

		var originColor = GUI.color;
		GUI.color = new Color( 1.0f, 1.0f, 1.0f, alpha );

		float scale = (_params.maxNumberScale - _params.defaultNumberScale) * ratio + _params.defaultNumberScale;
		var texture = _params.numbers[ _numberImageIndex ];
		float width = texture.width * _baseScale * scale;
		float height = texture.height * _baseScale * scale;
		float x = ( Screen.width - width ) * 0.5f + _params.numberCenterOffset.x;
		float y = ( Screen.height - height ) * 0.5f + _params.numberCenterOffset.y;

		GUI.DrawTexture( new Rect( x, y, width, height ), texture );

		GUI.color = originColor;
	}

	private void DrawIdle() {
		DrawStart();

		var texture = _params.numbers[ _numberImageIndex ];
		float width = texture.width * _baseScale;
		float height = texture.height * _baseScale;
		float x = ( Screen.width - width ) * 0.5f + _params.numberCenterOffset.x;
		float y = ( Screen.height - height ) * 0.5f + _params.numberCenterOffset.y;

		GUI.DrawTexture( new Rect( x, y, width, height ), texture );
	}

	private void DrawFadeOut() {
		DrawStart();

		float ratio = _timer * _invFadeTime;
		// Here alpha and scale follow ratio directly, so the number fades and shrinks to nothing
		// as the timer runs out.
		float alpha = ratio;

		var originColor = GUI.color;
		GUI.color = new Color( 1.0f, 1.0f, 1.0f, alpha );

		float scale = _params.defaultNumberScale * ratio;
		var texture = _params.numbers[ _numberImageIndex ];
		float width = texture.width * _baseScale * scale;
		float height = texture.height * _baseScale * scale;
		float x = ( Screen.width - width ) * 0.5f + _params.numberCenterOffset.x;
		float y = ( Screen.height - height ) * 0.5f + _params.numberCenterOffset.y;

		GUI.DrawTexture( new Rect( x, y, width, height ), texture );

		GUI.color = originColor;
	}

	private void SetNextMode() {
		switch( mode ) {
		case Mode.Disable:
			_timer = 0.0f;
			mode = Mode.FadeIn;
			break;
		case Mode.FadeIn:
			mode = Mode.Idle;
			break;
		case Mode.Idle:
			mode = Mode.FadeOut;
			break;
		case Mode.FadeOut:
			// Each fade-out steps the index down, walking the array backwards: a three-entry array
			// shows indices 2, 1 and 0, then ends after index 0 fades out.
			--_numberImageIndex;
			if ( _numberImageIndex < 0 ) {
				EndCountDown();
			} else {
				mode = Mode.FadeIn;
			}
			break;
		}
	}
}
