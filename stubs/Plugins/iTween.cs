// Stand-in for the iTween tweening plug-in, written from the game's calls: MoveTo along a path,
// linear, from the "cutin" percentage, calling "oncomplete" at the end; GetPercentage and Stop.
// Keys it does not need ("lookahead", "orienttopath", "looktime") are accepted and ignored.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	Vector3[] path;
	float time, percentage;
	GameObject completeTarget;
	string completeMethod;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>
	/// With "movetopath" the object joins the path at the "cutin" point; the whole path takes
	/// "time" seconds.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		tween.path = (Vector3[])args["path"];
		tween.time = System.Convert.ToSingle(args["time"]);
		tween.percentage = args.ContainsKey("cutin") ? System.Convert.ToSingle(args["cutin"]) : 0f;
		tween.completeTarget = args["oncompletetarget"] as GameObject ?? target;
		tween.completeMethod = args["oncomplete"] as string;
		tween.transform.position = tween.PointAt(tween.percentage);
	}

	public static float GetPercentage(GameObject target)
	{
		var tween = target.GetComponent<iTween>();
		return tween == null ? 0f : tween.percentage;
	}

	public static void Stop()
	{
		foreach (var tween in FindObjectsOfType<iTween>()) Stop(tween.gameObject);
	}

	public static void Stop(GameObject target)
	{
		foreach (var tween in target.GetComponents<iTween>())
		{
			tween.enabled = false;
			Destroy(tween);
		}
	}

	/// <summary>The point at a share of the path's length.</summary>
	Vector3 PointAt(float share)
	{
		float total = 0f;
		for (int i = 1; i < path.Length; i++) total += Vector3.Distance(path[i - 1], path[i]);
		float left = share * total;
		for (int i = 1; i < path.Length; i++)
		{
			float leg = Vector3.Distance(path[i - 1], path[i]);
			if (left <= leg && leg > 0f) return Vector3.Lerp(path[i - 1], path[i], left / leg);
			left -= leg;
		}
		return path[path.Length - 1];
	}

	void Update()
	{
		percentage = Mathf.Clamp01(percentage + Time.deltaTime / time);
		transform.position = PointAt(percentage);
		if (percentage >= 1f)
		{
			Stop(gameObject);
			if (completeMethod != null) completeTarget.SendMessage(completeMethod);
		}
	}
}
