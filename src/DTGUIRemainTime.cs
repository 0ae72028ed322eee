/*
 * Formats a minutes:seconds countdown label and draws it in a bold white 16-point style, either at
 * the top-left corner or at an offset from screen centre in OVR mode.
 */
using UnityEngine;

public class DTGUIRemainTime {

	private bool _isOVR;
	
	private GUIContent _content;
	private GUIStyle _style;
	
	/// <summary>
	/// -1 differs from any non-negative minute, so the first Update always builds the label.
	/// </summary>
	private int _prevMinute = -1;
	private int _prevSecond;
	
	public DTGUIRemainTime( bool isOVR ) {
		_isOVR = isOVR;
		
		_style = new GUIStyle();
		_style.fontSize = 16;
		_style.fontStyle = FontStyle.Bold;
		_style.normal.textColor = Color.white;
	}
	
	public bool show { get; set; }
	
	public void Update(int minute, int second) {
		if (_prevMinute != minute || _prevSecond != second) {
			_prevMinute = minute;
			_prevSecond = second;
			// D2 pads to two digits, so 5 minutes 3 seconds gives 05:03; until this runs, Draw
			// returns early.
			_content = new GUIContent(string.Format("{0:D2}:{1:D2}", minute, second));
		}
	}
	
	public void Draw() {
		if (_content == null) return;
		if (!show) return;
		
		var size = _style.CalcSize(_content);

		if (_isOVR) {
			var centerX = (Screen.width / 2) - 130;
			var centerY = (Screen.height / 2) - 100;
			GUI.Label(new Rect(centerX, centerY, size.x, size.y), _content, _style);
		} else {
			GUI.Label(new Rect(10.0f, 10.0f, size.x, size.y), _content, _style);
		}
	}
}
