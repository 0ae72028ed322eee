/*
 * Base for the scenes SceneManager switches: both enable flags default to false, the start and end
 * hooks do nothing, and the fade helpers forward to the scene manager.
 */
using UnityEngine;

public class SceneBase : MonoBehaviour
{
	public bool isShare
	{
		get;
		set;
	}

	public virtual bool isOperationEnabled
	{
		get
		{
			return false;
		}
	}

	public virtual bool isNameLabelEnabled
	{
		get
		{
			return false;
		}
	}

	public virtual void SceneStart()
	{

	}

	public virtual void SceneEnd()
	{
		
	}

	protected void StartFadeIn(DTGUIFadeInOut.OnFadeInCompletion completion)
	{
		var scene = Utility.GetSceneManager();
		scene.StartFadeIn(completion);
	}

	protected void StartFadeOut(DTGUIFadeInOut.OnFadeOutCompletion completion)
	{
		var scene = Utility.GetSceneManager();
		scene.StartFadeOut(completion);
	}
}
