/*
 * Builds the address of the info CSV and, for debug builds only, a Basic authorization header for
 * the request. Release builds get a null header.
 */
using System.Collections;
using UnityEngine;

public static class InfoDefine
{

  public static string InfoBaseURL
  {
    get
    {
      //DEBUGビルドの時はステージングに接続
      return Debug.isDebugBuild ? "https://staging.example/dinotown/csv/" : "https://vr.maker.example/nativeapp/";
    }
  }

  public static string InfoCsvURL
  {
    get
    {
      // Any platform other than Android, the editor included, uses the iOS folder.
      string platform = Application.platform == RuntimePlatform.Android ? "android/" : "ios/";
      return InfoBaseURL + platform + "series.csv";
    }
  }

  public static Hashtable AuthorizationHeader
  {
    get
    {
      Hashtable headers = null;

      if (Debug.isDebugBuild)
      {//ステージングの時だけBasic認証を付け加える
        WWWForm form = new WWWForm();
        headers = form.headers.AddAuthorizationHeader("USERNAME_PLACEHOLDER", "PASSWORD_PLACEHOLDER");
      }
      return headers;
    }
  }
}
