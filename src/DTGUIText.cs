/*
 * Shows two centred lines in a bold white 20-point style, the English text centred vertically and
 * the other text one English line-height below it. Each setter re-measures its content, so the
 * cached sizes stay in step with the strings DrawText uses.
 */
using UnityEngine;

public class DTGUIText {

	private bool _isOVR;
	
	private GUIContent _content;
	private GUIContent _englishContent;
	
	private GUIStyle _style;
	
	/// <summary>
	/// Filled by CalcSize in the setters; they stay zero until the matching setter runs, so an
	/// unset string takes no space.
	/// </summary>
	private Vector2 _contentSize;
	private Vector2 _englishContentSize;
	
	public DTGUIText( bool isOVR ) {
		_isOVR = isOVR;
		
		_content = new GUIContent(string.Empty);
		_englishContent = new GUIContent(string.Empty);
		
		_style = new GUIStyle();
		_style.fontSize = 20;
		_style.fontStyle = FontStyle.Bold;
		_style.normal.textColor = Color.white;
	}
	
	public string text {
		get {
			return _content.text;
		}
		set {
			_content = new GUIContent(value);
			_contentSize = _style.CalcSize(_content);
		}
	}
	
	public string englishText {
		get {
			return _englishContent.text;
		}
		set {
			_englishContent = new GUIContent(value);
			_englishContentSize = _style.CalcSize(_englishContent);
		}
	}
	
	public bool show { get; set; }
	
	public void DrawText() {
		if (!show) return;
		
		if (_isOVR) {
			GUI.Label(new Rect((Screen.width - _englishContentSize.x) * 0.5f, (Screen.height - _englishContentSize.y) * 0.5f, _englishContentSize.x, _englishContentSize.y), _englishContent, _style);
			GUI.Label(new Rect((Screen.width - _contentSize.x) * 0.5f, ((Screen.height - _contentSize.y) * 0.5f) + _englishContentSize.y, _contentSize.x, _contentSize.y), _content, _style);
		} else {
			GUI.Label(new Rect((Screen.width - _englishContentSize.x) * 0.5f, (Screen.height - _englishContentSize.y) * 0.5f, _englishContentSize.x, _englishContentSize.y), _englishContent, _style);
			GUI.Label(new Rect((Screen.width - _contentSize.x) * 0.5f, ((Screen.height - _contentSize.y) * 0.5f) + _englishContentSize.y, _contentSize.x, _contentSize.y), _content, _style);
		}
	}
}
