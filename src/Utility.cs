/*
 * Static helpers that search for the scene manager, the GUI manager and the global settings by tag
 * on every call, with nothing cached, and that forward scene changes to the scene manager.
 */
using UnityEngine;

public class Utility
{
	public static SceneManager GetSceneManager()
	{
		return GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>();
	}
	
	public static void ChangeScene(SceneManager.SceneType sceneType)
	{
		SceneManager mng = GetSceneManager();
		mng.ChangeScene(sceneType);
	}

	public static GUIManager GetGUIManager()
	{
		return GameObject.FindGameObjectWithTag("GUIManager").GetComponent<GUIManager>();
	}
	
	/// <summary>
	/// シーンを跨いでも常に保持されるBGM等の設定を返却します
	/// </summary>
	/// <returns></returns>
	public static GlobalSettings GetGlobalSettings()
	{
		return GameObject.FindGameObjectWithTag("GlobalSettings").GetComponent<GlobalSettings>();
	}
}
