/*
 * Gives each subclass T one shared component instance. Instance returns the stored instance, or,
 * when none is stored, searches objects tagged GameController and then GameManager for the first T
 * component. Awake registers the first instance and destroys any later duplicate component, not
 * its GameObject.
 */
using System;
using UnityEngine;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
  protected static T instance;

  /// <summary>
  /// タグ名を所持するゲームオブジェクトを参照し保存する静的配列
  /// コンポーネントを探し参照する対象を限定する
  /// </summary>
  protected readonly static string[] findTags = new string[] { "GameController", "GameManager" };

  /// <summary>
  /// インスタンス取得
  /// </summary>
  /// <value>The instance.</value>
  public static T Instance
  {
    get
    {
      // A destroyed instance compares equal to null in Unity, so the search runs again. If nothing
      // is found, a warning is logged and null is returned.
      if (instance == null)
      {
        Type type = typeof(T);
        foreach (var tag in findTags)
        {
          var targets = GameObject.FindGameObjectsWithTag(tag);
          for (int i = 0; i < targets.Length; i++)
          {
            instance = targets[i].GetComponent(type) as T;
            if (instance != null)
            {
              return instance;
            }
          }
        }
        Debug.LogWarning(type.Name + " is not found");
      }

      return instance;
    }
  }

  protected virtual void Awake()
  {
    // 他のGameObjeckにアタッチされているか調べる
    // アタッチされている場合は破棄する。
    CheckInstance();
  }

  protected bool CheckInstance()
  {
    if (instance == null)
    {
      instance = this as T;
      return true;
    }

    if (Instance == this)
    {
      return true;
    }
    Destroy(this);
    return false;
  }
}
