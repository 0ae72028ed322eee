using UnityEngine;

/// <summary>
/// お知らせの情報クラス
/// </summary>
public class InfoModel
{
  public string name;
  public string imageURL;
  public string iosURLScheme;
  public string iosIdentifier;
  public string androidPackageName;
  public string gaLogLabel;

  /// <summary>
  /// コンストラクタ
  /// </summary>
  /// <param name="_name">Name.</param>
  /// <param name="_imageURL">Image UR.</param>
  /// <param name="_iosURLScheme">OS URL scheme.</param>
  /// <param name="_iosIdentifier">iOS identifier.</param>
  /// <param name="_androidPackageName">Android package name.</param>
  /// <param name="_gaLogLabel">Ga log label.</param>
  public InfoModel(string _name, string _imageURL, string _iosURLScheme, string _iosIdentifier, string _androidPackageName, string _gaLogLabel)
  {
    name = _name;
    imageURL = _imageURL;
    iosURLScheme = _iosURLScheme;
    iosIdentifier = _iosIdentifier;
    androidPackageName = _androidPackageName;
    gaLogLabel = _gaLogLabel;

    //Androidの時はURLSchemeはいらない
    if (Application.platform == RuntimePlatform.Android)
    {
      // On Android an entry is "coming soon" when it has no package name. Every other platform
      // checks the iOS URL scheme instead.
      this.isComingSoon = string.IsNullOrEmpty(_androidPackageName);
    }
    else
    {
      this.isComingSoon = string.IsNullOrEmpty(_iosURLScheme);
    }
  }

  /// <summary>
  /// Comingソーンかどうか
  /// </summary>
  /// <value><c>true</c> if is coming soon; otherwise, <c>false</c>.</value>
  public bool isComingSoon { get; private set; }


  /// <summary>
  /// ログに出力
  /// </summary>
  public void PrintLog()
  {
    Debug.Log(string.Format(
      "name:{0}\nimaheURL:{1}\niosURLScheme:{2}\niosIdentifier:{3}\nandroidPackageName:{4}\ngaLogLabel:{5}\nComing Soon:{6}",
      name,
      imageURL,
      iosURLScheme,
      iosIdentifier,
      androidPackageName,
      gaLogLabel,
      isComingSoon ? "true" : "false"));
  }
}
