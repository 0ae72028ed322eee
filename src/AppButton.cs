/*
 * Shows one info banner. Init stores the InfoModel, disables the button for coming-soon entries
 * and starts GetImage, which downloads the banner with the authorization header or falls back to
 * failureSprite. OnClicked logs an analytics event and opens the app named by androidPackageName,
 * so Init must run first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AppButton : MonoBehaviour {
	InfoModel _info;

	public Sprite failureSprite; 
	
	void OnDestroy(){
	}

	public void Init(InfoModel info)
	{
		_info = info;

		var button = GetComponent<Button> ();

		if (info.isComingSoon)
			button.enabled = false;
		else
			button.enabled = true;

		StartCoroutine(GetImage());
	}

	IEnumerator GetImage()
	{
		var headers = InfoDefine.AuthorizationHeader;
		var www = new WWW(InfoDefine.InfoBaseURL + _info.imageURL, null, headers);
		yield return www;

		var image = GetComponentInChildren<Image>();

		if (www.error == null) {
			image.sprite = Sprite.Create (
				www.texture,
				new Rect (0, 0, www.texture.width, www.texture.height),
				Vector3.one * 0.5f);	
		} else {
			image.sprite = failureSprite;
		}

		image.color = Color.white;
	}

	public void OnClicked()
	{
		GoogleAnalyticsManager.instance.TrackEvent("お知らせ画面", "バナータップ", _info.name, 0);
		URLSchemeWrapper.openApp(_info.androidPackageName);
	}
}
