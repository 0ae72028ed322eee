/*
 * Adds an HTTP Basic Authorization header. The user and password are joined by a colon,
 * ASCII-encoded and then Base64-encoded, so "a:b" becomes "Basic YTpi".
 */
using System;
using System.Collections;
using System.Text;

public static class WWWHeaders
{
  public static string CreateAuthorization(string aUserName, string aPassword)
  {
    var auth = aUserName + ":" + aPassword;
    return "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(auth));
  }

  // ヘッダに認証情報を付け加える
  public static Hashtable AddAuthorizationHeader(this Hashtable aHeaders, string aUserName, string aPassword)
  {
    aHeaders.Add("Authorization", CreateAuthorization(aUserName, aPassword));
    return aHeaders;
  }

}
