/*
 * Sets the two level flags from the arguments, registers the levels and loads level 0. It then
 * runs one command per line from standard input until quit or end of input, and finally broadcasts
 * OnApplicationQuit. Blank lines and lines starting with # are skipped. Most commands end with one
 * Step. Step advances the engine and prints a line only when the level name or the SceneManager's
 * scene differs from the last one printed.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the host's part: loads level 0, reads one command a line from standard input, feeds it as
/// input and steps frames. Options: --auto (demo mode), --no-explain.
/// Commands: wait SECONDS, key NAME, walk X Z, turn DEGREES, click X Y, tap NAME [N],
/// dialog ok|cancel, pause, resume, load LEVEL, screen, quit.
/// </summary>
public static class Program
{
	/// <summary>
	/// The last level and scene printed. Both are null until the first Step.
	/// </summary>
	static SceneManager.SceneType? shownScene;
	static string shownLevel;

	public static void Main(string[] args)
	{
		// Must be set before Register and LoadLevel, since BuildMain reads them.
		Levels.autoPlayerMode = args.Contains("--auto");
		Levels.explainEnabled = !args.Contains("--no-explain");
		Levels.Register();
		Engine.LoadLevel(0);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			if (words[0] == "quit") break;
			Run(words);
		}
		Engine.Broadcast("OnApplicationQuit");
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	public static void Run(string[] words)
	{
		// Looked up again for every command and may be null.
		var player = GameObject.FindGameObjectWithTag("Player");
		switch (words[0])
		{
			case "wait":
				// 30 steps per second, rounded: "wait 1.5" runs 45 steps and "wait 0" runs none.
				// This returns without the extra Step the other inputs get.
				for (int i = (int)Math.Round(Number(words[1]) * 30); i > 0; i--) Step();
				return;
			case "key": Engine.Press(words[1]); break;
			case "walk":
				// The player's controller moves it only while the game leaves it enabled.
				var controller = player == null ? null : player.GetComponent<CharacterController>();
				if (controller != null && controller.enabled && player.GetComponent<FPSInputController>().enabled)
					player.transform.position = new Vector3(Number(words[1]), player.transform.position.y, Number(words[2]));
				break;
			case "turn":
				if (player != null) player.transform.eulerAngles = new Vector3(0, Number(words[1]), 0);
				break;
			case "click": Engine.Click(Number(words[1]), Number(words[2])); break;
			case "tap":
				// The count defaults to 1.
				if (!Engine.Tap(words[1], words.Length > 2 ? int.Parse(words[2]) : 1)) Console.WriteLine("[tap] nothing happened");
				break;
			case "dialog":
				// The Android side answers with the tag of the dialog it showed last.
				var shown = AndroidJavaObject.Calls.Last(c => c[1] == "showNativeDialog");
				// Any word other than ok is sent as a cancel. The dialog's tag is the last
				// argument of the most recent showNativeDialog call.
				UnityEngine.Object.FindObjectOfType<DialogManager>().gameObject.SendMessage(words[1] == "ok" ? "OnSubmit" : "OnCancel", shown[shown.Length - 1]);
				break;
			case "pause": Engine.Broadcast("OnApplicationPause", true); break;
			case "resume": Engine.Broadcast("OnApplicationPause", false); break;
			case "load":
				int index;
				// A number loads by index; anything else loads by name.
				if (int.TryParse(words[1], out index)) Application.LoadLevel(index);
				else Application.LoadLevel(words[1]);
				break;
			// Prints without stepping, as the unknown-command case also does.
			case "screen": PrintScreen(player); return;
			default: Console.WriteLine("unknown command: " + words[0]); return;
		}
		// Advances one frame after each input so its effects appear.
		Step();
	}

	static void Step()
	{
		Engine.Step();
		var sceneManager = UnityEngine.Object.FindObjectOfType<SceneManager>();
		// Null when no SceneManager exists, as in InfoScene, so no scene is printed there.
		SceneManager.SceneType? scene = sceneManager == null ? (SceneManager.SceneType?)null : sceneManager.currentSceneType;
		if (Engine.loadedLevelName != shownLevel || scene != shownScene)
		{
			Console.WriteLine("[{0:F1}s] level {1}{2}", Time.time, Engine.loadedLevelName, scene == null ? "" : ", scene " + scene);
			shownLevel = Engine.loadedLevelName;
			shownScene = scene;
		}
	}

	static void PrintScreen(GameObject player)
	{
		Console.WriteLine("--- {0:F1}s level {1}{2}", Time.time, Engine.loadedLevelName, shownScene == null ? "" : ", scene " + shownScene);
		if (player != null) Console.WriteLine("player at {0}, yaw {1:F0}, blood {2:F1}", player.transform.position, player.transform.eulerAngles.y, BleedBehavior.BloodAmount);
		foreach (var draw in Engine.Draws) Console.WriteLine("  " + draw);
		foreach (var button in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>())
		{
			var image = button.GetComponent<UnityEngine.UI.Image>();
			Console.WriteLine("  button {0}{1} {2}", button.name, button.enabled ? "" : " (disabled)", image == null || image.sprite == null ? "" : "[" + image.sprite.name + "]");
		}
		var scrollBar = GameObject.Find("ScrollBar");
		// Reported only on InfoScene, and "hidden" whenever Find returns null.
		if (Engine.loadedLevelName == "InfoScene") Console.WriteLine("  scroll bar " + (scrollBar != null ? "shown" : "hidden"));
	}
}
