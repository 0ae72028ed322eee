using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's levels and drives frames, as the example does.</summary>
static class Game
{
	static bool registered;
	public static StringWriter Output;

	/// <summary>The info server is the given folder, or a missing one.</summary>
	public static void Start(object level = null, bool auto = false, bool explain = true, string server = "/nonexistent")
	{
		Environment.SetEnvironmentVariable("WWW_URL_MAP", "https://vr.maker.example/nativeapp/=file://" + server + "/");
		if (!registered) Levels.Register();
		registered = true;
		Levels.autoPlayerMode = auto;
		Levels.explainEnabled = explain;
		Engine.Out = Output = new StringWriter();
		Engine.Errors.Clear();
		AndroidJavaObject.Calls.Clear();
		GoogleAnalyticsForApps.Hits.Clear();
		BleedBehavior.BloodAmount = 0f;
		Engine.LoadLevel(level ?? 0);
		// The first frame's Start may seed Random from the clock (CrowdMENS); tests seed it again.
		Engine.Step();
		UnityEngine.Random.seed = 1;
	}

	public static void Do(params string[] commands)
	{
		foreach (var command in commands) Program.Run(command.Split(' '));
	}

	/// <summary>Steps frames until done holds; false when it never does within the time.</summary>
	public static bool Until(Func<bool> done, float seconds)
	{
		for (int frames = (int)(seconds * 30); !done(); frames--)
		{
			if (frames == 0) return false;
			Engine.Step();
		}
		return true;
	}

	public static T Get<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
	public static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }
	public static SceneManager.SceneType Scene { get { return Get<SceneManager>().currentSceneType; } }
	public static bool Drawn(string textOrTexture) { return Engine.Draws.Any(d => d.text == textOrTexture || d.texture == textOrTexture); }

	/// <summary>Runs the title and Event1's start until the player can play.</summary>
	public static SceneEvent1 ToEvent1Playing()
	{
		SceneEvent1 scene = null;
		Assert.True(Until(() => (scene = Get<SceneEvent1>()) != null && scene.eventType == SceneEvent1.MyEventType.MyEventTypePlaying, 25));
		return scene;
	}

	/// <summary>Walks into the tyrannosaurus and waits for Event2's playing time.</summary>
	public static SceneEvent2 ToEvent2Playing()
	{
		ToEvent1Playing();
		Do("walk 0 40");
		SceneEvent2 scene = null;
		Assert.True(Until(() => (scene = Get<SceneEvent2>()) != null && scene.eventType == SceneEvent2.MyEventType.MyEventTypePlaying, 30));
		return scene;
	}

	public static string Root
	{
		get
		{
			var dir = new DirectoryInfo(AppContext.BaseDirectory);
			while (!Directory.Exists(Path.Combine(dir.FullName, "stubs"))) dir = dir.Parent;
			return dir.FullName;
		}
	}
}

/// <summary>Receives the fire's Damage message.</summary>
public class DamageTaker : MonoBehaviour
{
	public int hits;
	void Damage(int amount) { hits++; }
}
