/*
 * Opens an app by package name, or a URL, by passing the string to static methods of an Android
 * Java class. The class is reached through one lazily created, shared AndroidJavaObject.
 */
using UnityEngine;

public static class URLSchemeWrapper
{
  private static AndroidJavaObject _plugin = null;

  static AndroidJavaObject getPlugin()
  {
    if (_plugin == null)
    {
      _plugin = new AndroidJavaObject("jp.melviza.vrproject.plugins.URLSchemeWrapper");
    }
    return _plugin;
  }

  /// <summary>
  /// アプリを起動
  /// </summary>
  /// <param name="packageName">Package name.</param>
  public static void openApp(string packageName)
  {
    getPlugin().CallStatic("openApp", packageName);
  }

  /// <summary>
  /// URLを起動
  /// ディープリンク用
  /// </summary>
  /// <param name="url">URL.</param>
  public static void openURL(string url)
  {
    getPlugin().CallStatic("openURL", url);
  }
}
