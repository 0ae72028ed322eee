using UnityEngine;

public class SceneLaunch : SceneBase
{
	public GUISkin dialogSkin;
	public Texture2D blackTexture;
	
	private int _mode;
	private GUIManager _guiManager;
	
	// Use this for initialization
	void Start ()
	{
		_mode = 0;
		_guiManager = Utility.GetGUIManager();
		_guiManager.isBlack = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// _mode makes the switch to Title happen only on the first frame.
		if (_mode == 0)
		{
			SceneEnd();
			_mode++;
		}
	}
	
	public override void SceneEnd()
	{
		Utility.ChangeScene(SceneManager.SceneType.Title);
	}
}
