/*
 * Draws a full-screen black overlay whose alpha ramps over three seconds, rising from 0 to 1 when
 * fading in and falling from 1 to 0 when fading out, then fires the matching completion callback.
 * Setting either flag to true restarts the timer and clears the other flag, so one fade runs at a
 * time. Draw must be called on each GUI pass, because it is also what advances the timer.
 */
using UnityEngine;

public class DTGUIFadeInOut {

	public delegate void OnFadeInCompletion();
	public delegate void OnFadeOutCompletion();
	
	public OnFadeInCompletion fadeInCompletion { get; set; }
	public OnFadeOutCompletion fadeOutCompletion { get; set; }
	
	private const float FadeInOutTime = 3.0f;
	
	private Texture2D _blackTexture;
	
	private float _fadeInOutTimer;
	
	private bool _isFadeIn;
	
	private bool _isFadeOut;
	
	public DTGUIFadeInOut(Texture2D blackTexture) {
		_blackTexture = blackTexture;
	}
	
	public bool isFadeIn {
		get {
			return _isFadeIn;
		}
		set {
			_isFadeIn = value;
			if (_isFadeIn) {
				_fadeInOutTimer = 0.0f;
				// Clearing the other flag through its setter with false leaves the freshly reset
				// timer alone.
				isFadeOut = false;
			}
		}
	}
	
	public bool isFadeOut {
		get {
			return _isFadeOut;
		}
		set {
			_isFadeOut = value;
			if (_isFadeOut) {
				_fadeInOutTimer = 0.0f;
				isFadeIn = false;
			}
		}
	}
	
	public void Draw() {
		if (isFadeIn || isFadeOut) {
			_fadeInOutTimer = Mathf.Clamp (_fadeInOutTimer + Time.deltaTime, 0.0f, FadeInOutTime);
			
			var ratio = _fadeInOutTimer / FadeInOutTime;
			var alpha = _isFadeIn ? ratio : 1.0f - ratio;
			
			var originColor = GUI.color;
			GUI.color = new Color(0.0f, 0.0f, 0.0f, alpha);
			GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), _blackTexture);
			GUI.color = originColor;
			
			// The clamp above makes this exact float comparison reachable once the timer reaches
			// 3.0.
			if (_fadeInOutTimer == FadeInOutTime) {
				if (_isFadeIn) {
					if (fadeInCompletion != null) {
						fadeInCompletion.Invoke();
					}
					_isFadeIn = false;
				} else {
					if (fadeOutCompletion != null) {
						fadeOutCompletion.Invoke();
					}
					_isFadeOut = false;
				}
			}
		}
	}
}
