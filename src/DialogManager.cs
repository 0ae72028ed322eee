/*
 * Shows Android native dialogs through a Java plugin and runs C# callbacks when a button is
 * pressed. ShowNativeDialog stores the callbacks under the tag's string form and calls the plugin
 * only if that tag is not already pending. OnSubmit and OnCancel take the tag back, drop all
 * entries stored for it and run the matching callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Android上でのAlertDialogの処理
/// </summary>
public class DialogManager : MonoBehaviour
{
  private List<string> pendingTags = new List<string>();

  private Dictionary<string, Action> submitCallbacks = new Dictionary<string, Action>();
  private Dictionary<string, Action> cancelCallbacks = new Dictionary<string, Action>();

  private static AndroidJavaObject _plugin = null;

  static AndroidJavaObject getPlugin()
  {
    if (_plugin == null)
    {
      // Created once and shared by every DialogManager, since the field is static.
      _plugin = new AndroidJavaObject("jp.melviza.vrproject.plugins.NativeDialog");
    }
    return _plugin;
  }

  //-----------ダイアログ表示--------

  public void ShowNativeDialog(string title, string msg, string positiveButtonText, Action positiveAction, string cancelButtonText, Action cancelAction, int tag)
  {
    if (this.addPendingInfo(tag.ToString(), positiveAction, cancelAction))
    {
      getPlugin().CallStatic("showNativeDialog", title, msg, positiveButtonText, cancelButtonText, tag);
    }
  }

  //---------ダイアログのボタンが押された時-------
  private void OnSubmit(string tag)
  {
    Debug.Log("OnSubmit() ## " + tag);
    Action callback;
    if (submitCallbacks.TryGetValue(tag, out callback))
    {
      // Entries are removed before the callback runs, so a callback can show a new dialog with the
      // same tag.
      this.removePendingInfo(tag);
      if (callback != null) { callback(); }
    }
    else
    {
      this.removePendingInfo(tag);
    }
  }

  private void OnCancel(string tag)
  {
    Debug.Log("OnCancel() ## " + tag);
    Action callback;
    if (cancelCallbacks.TryGetValue(tag, out callback))
    {
      this.removePendingInfo(tag);
      // addPendingInfo stores only non-null callbacks, so one found here is non-null.
      callback();
    }
    else
    {
      this.removePendingInfo(tag);
    }
  }


  //---------コール処理の保存、再生 & 削除--------

  private bool addPendingInfo(string tag, Action submit, Action cancel)
  {
    // A tag still pending returns false, and that dialog and its callbacks are dropped.
    if (pendingTags.Contains(tag))
    {
      return false;
    }
    pendingTags.Add(tag);

    if (submit != null) { submitCallbacks.Add(tag, submit); }
    if (cancel != null) { cancelCallbacks.Add(tag, cancel); }

    return true;
  }

  private void removePendingInfo(string tag)
  {
    submitCallbacks.Remove(tag);

    cancelCallbacks.Remove(tag);

    pendingTags.Remove(tag);
  }
}
