/*
 * Checks the rules the features rest on, one branch or error path at a time. Some tests build
 * DTGUIFadeInOut or HUDCountDown directly and call Draw and Update by hand, where each call stands
 * for one 1/30 s frame. Others load a level through Game and set fields on live components to
 * force rare cases. Info-screen tests write their own CSV into a temporary folder that serves as
 * the server, and the first test deletes these folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths the features rest on.</summary>
public class RuleTests
{
	static List<string> servers = new List<string>();

	static string Server(string csv)
	{
		string dir = Path.Combine(Path.GetTempPath(), "info-" + Guid.NewGuid().ToString("N"));
		servers.Add(dir);
		Directory.CreateDirectory(Path.Combine(dir, "android"));
		File.WriteAllText(Path.Combine(dir, "android", "series.csv"), csv);
		return dir;
	}

	/// <summary>
	/// Children of the scroll view content, one for each row that is shown.
	/// </summary>
	static List<Transform> Entries() { return Game.Get<InfoManager>().scrollViewContent.Cast<Transform>().ToList(); }

	[Fact]
	public void InfoCsvSkipsItsOwnRowAndShortRowsAndShowsTheScrollBarOnlyPastTwo()
	{
		// The DINOTOWN row is the app's own and is skipped, which leaves ONE and SOON.
		Game.Start("InfoScene", false, true, Server("DINOTOWN,a.png,,,com.self,SELF\nONE,one.png,one://,id1,com.one,ONE\nSOON,soon.png,,,,SOON\n"));
		Game.Do("wait 0.2");
		var entries = Entries();
		// The row with empty link fields gets a disabled button.
		Assert.Equal(new[] { true, false }, entries.Select(e => e.GetComponent<Button>().enabled));
		// Neither image exists in the folder, so both entries get banner_failure.
		Assert.All(entries, e => Assert.Equal("banner_failure", e.GetComponent<Image>().sprite.name));
		// Two entries fit, so no scroll bar is made.
		Assert.Null(GameObject.Find("ScrollBar"));

		// A blank line and a two-field row are skipped without any error, which leaves two
		// entries.
		Game.Start("InfoScene", false, true, Server("ONE,one.png,one://,id1,com.one,ONE\n\nSHORT,short.png\nTWO,two.png,two://,id2,com.two,TWO\n"));
		Game.Do("wait 0.2");
		Assert.Empty(Engine.Errors);
		Assert.Equal(2, Entries().Count);
		foreach (var dir in servers) Directory.Delete(dir, true);
	}

	[Fact]
	public void DialogKeepsOnePendingDialogPerTagAndCallsItsCallbacks()
	{
		Game.Start("InfoScene");
		Game.Do("wait 0.1");
		var dialog = Game.Get<DialogManager>();
		int submits = 0, cancels = 0;
		// Both calls reach Android, with the tag passed last, yet only one pending dialog is kept
		// for tag 7, so the cancel below fires its callback once rather than twice.
		dialog.ShowNativeDialog("t", "m", "OK", () => submits++, "No", () => cancels++, 7);
		dialog.ShowNativeDialog("t", "m", "OK", () => submits++, "No", () => cancels++, 7);
		Assert.Equal(2, AndroidJavaObject.Calls.Count);
		Assert.Equal("7", AndroidJavaObject.Calls[1].Last());
		Game.Do("dialog cancel");
		Assert.Equal(1, cancels);
		dialog.ShowNativeDialog("t", "m", "OK", () => submits++, "No", null, 7);
		// The first ok runs the submit callback and clears the pending dialog, so the second ok
		// does nothing: 1 submit, 1 cancel, 3 calls in total.
		Game.Do("dialog ok", "dialog ok");
		Assert.Equal(new[] { 1, 1, 3 }, new[] { submits, cancels, AndroidJavaObject.Calls.Count });
	}

	[Fact]
	public void FadeTakesThreeSecondsAndStartingOneFadeCancelsTheOther()
	{
		bool inDone = false, outDone = false;
		var fade = new DTGUIFadeInOut(new Texture2D(4, 4)) { fadeInCompletion = () => inDone = true, fadeOutCompletion = () => outDone = true };
		fade.isFadeOut = true;
		Engine.Draws.Clear();
		// 45 draws make 1.5 s, half of the three-second fade, hence alpha 0.5.
		for (int i = 0; i < 45; i++) fade.Draw();
		Assert.Equal(0.5f, Engine.Draws.Last().alpha, 3);
		// Starting a fade-in clears the running fade-out.
		fade.isFadeIn = true;
		Assert.False(fade.isFadeOut);
		// After 88 draws the fade-in has not finished; it finishes within the next four, at about
		// 90 draws (3 s), and leaves alpha at 1.
		for (int i = 0; i < 88; i++) fade.Draw();
		Assert.False(inDone);
		for (int i = 0; i < 4 && !inDone; i++) fade.Draw();
		Assert.True(inDone && !outDone && !fade.isFadeIn);
		Assert.Equal(1f, Engine.Draws.Last().alpha);
	}

	[Fact]
	public void CountDownShowsEachNumberForOneSecondAndIgnoresARestart()
	{
		var numbers = new[] { new Texture2D(8, 8) { name = "n0" }, new Texture2D(8, 8) { name = "n1" }, new Texture2D(8, 8) { name = "n2" } };
		var countDown = new HUDCountDown(new HUDCountDown.Params { numbers = numbers, start = new Texture2D(8, 8) }, 1f);
		int done = 0;
		countDown.StartCountDown(() => done++);
		// A second start during a running count-down is ignored, so done ends at 1, not 11.
		countDown.StartCountDown(() => done += 10);
		var shown = new List<string>();
		for (int frame = 0; frame < 95; frame++)
		{
			Engine.Draws.Clear();
			countDown.Update();
			countDown.Draw();
			shown.Add(Engine.Draws.Count == 0 ? null : Engine.Draws.Last().texture);
		}
		// Frames 5, 35 and 65 fall one second apart and show n2, n1 and n0, the highest index
		// first.
		Assert.Equal(new[] { "n2", "n1", "n0" }, shown.Take(89).Where((n, i) => i % 30 == 5));
		Assert.Equal(1, done);
		// By frame 94 the count-down has ended and draws nothing.
		Assert.Null(shown.Last());
	}

	[Fact]
	public void SceneChangeActivatesTheNextSceneAfterOneSecondBehindBlack()
	{
		Game.Start();
		var gui = Game.Get<GUIManager>();
		var title = GameObject.Find("SceneManager").transform.FindChild("SceneTitle").gameObject;
		Assert.True(Game.Until(() => Game.Scene == SceneManager.SceneType.Title, 2));
		// 0.9 s after the title, the screen is black and the title object is still inactive.
		Game.Do("wait 0.9");
		Assert.True(!title.activeSelf && gui.isBlack && Game.Drawn("black"));
		// At about 1.1 s the title is active while the screen is still black; by 1.6 s the black
		// is gone.
		Game.Do("wait 0.2");
		Assert.True(title.activeSelf && gui.isBlack);
		Game.Do("wait 0.5");
		Assert.False(gui.isBlack);
	}

	[Fact]
	public void Event1EndsAtItsPlayingTimeWhenNeverCaught()
	{
		Game.Start();
		Game.ToEvent1Playing();
		var trex = Game.Get<ChaseDinosaur>();
		// Waiting up to 180 s for the last second of the playing time to show.
		Assert.True(Game.Until(() => Game.Drawn("00:01"), 180));
		Assert.True(Game.Until(() => Game.Scene == SceneManager.SceneType.Event2, 5));
		// The player never moved, so the tyrannosaurus stayed in Wander.
		Assert.Equal(ChaseDinosaur.Mode.Wander, trex.mode);
	}

	[Fact]
	public void BeingCaughtClosesTheExplanation()
	{
		Game.Start();
		Game.ToEvent1Playing();
		Game.Do("walk 0 2", "turn -45", "wait 0.1", "key Space", "wait 0.5");
		var label = Game.Get<NameLabel>();
		Assert.Equal(NameLabel.ExplainMode.ShowText, label.explainMode);
		var trex = Game.Get<ChaseDinosaur>();
		// Forcing face and chase modes makes the catch happen while the explanation is open.
		trex.SetFaceMode(Game.Player);
		trex.SetChaseMode();
		Assert.True(Game.Until(() => trex.mode == ChaseDinosaur.Mode.PlayerMove, 15));
		Assert.Equal(NameLabel.ExplainMode.None, label.explainMode);
	}

	[Fact]
	public void DemoRouteVisitsItsNodesInOrderCommandsTheDinosaursAndEndsIdle()
	{
		Game.Start(null, true);
		var route = GameObject.Find("AutoPlayerNodeParam1").GetComponent<AutoPlayerNodeParam>();
		var trex = Game.Get<ChaseDinosaur>();
		var events = new List<string>();
		Assert.True(Game.Until(() =>
		{
			for (int i = 0; i < route.nodes.Length; i++)
			{
				var node = route.nodes[i].transform.position;
				// A node counts as reached when the player's z is within 0.5 of the node's z, and
				// each node is recorded once.
				if (Mathf.Abs(Game.Player.transform.position.z - node.z) < 0.5f && !events.Contains("node" + i)) events.Add("node" + i);
			}
			if (!events.Contains(trex.mode.ToString())) events.Add(trex.mode.ToString());
			return trex.mode == ChaseDinosaur.Mode.PlayerMove;
		}, 60));
		// The demo route passes two nodes, then the dinosaur faces, then one more node, then the
		// chase.
		Assert.Equal(new[] { "Wander", "node0", "node1", "Facing", "node2", "Chase", "PlayerMove" }, events);
		// The spinosaurus must stand within one unit of this point.
		Assert.InRange(Vector3.Distance(new Vector3(-12.29428f, -0.06760921f, -20.0f), Game.Get<SceneEvent1>().spinosaurus.transform.position), 0f, 1f);

		// A route that ends on a plain wait leaves the player standing at its last node.
		var route2 = GameObject.Find("AutoPlayerNodeParam2").GetComponent<AutoPlayerNodeParam>();
		// The second arrival command is turned into a plain wait.
		route2.commandsAtArrived[1] = AutoPlayerNodeParam.Command.Wait;
		Assert.True(Game.Until(() => Game.Scene == SceneManager.SceneType.Event2, 15));
		Game.Do("wait 15");
		// Precision 0 compares after rounding to whole numbers.
		Assert.Equal(114f, Game.Player.transform.position.z, 0);
		Assert.Equal(Pteranodon.Mode.Idle, Game.Get<Pteranodon>().mode);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WaypointsLinkByRaycastAndWalkersBacktrackOnlyAtADeadEnd()
	{
		Game.Start();
		var town = GameObject.Find("Nodes(Clone)").transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
		// possibleNodes has four slots, and null marks a direction with no link.
		Assert.Equal(new[] { town[3], null, town[1], null }, town[0].GetComponent<Waypoint>().possibleNodes);
		// Town waypoints are hidden and do not collide.
		Assert.False(town[0].GetComponent<Renderer>().enabled);
		Assert.False(town[0].GetComponent<Rigidbody>().detectCollisions);

		// With its only way out behind it, a walker turns back.
		var orig = GameObject.Find("WalkerOrig").GetComponent<AI_orig>();
		// With dontBackTrack set and the previous node as the only exit, the walker still goes
		// back to it.
		town[0].GetComponent<Waypoint>().possibleNodes = new[] { town[1], null, null, null };
		orig.dontBackTrack = true;
		orig.transform.position = town[0].transform.position;
		orig.curNode = town[0];
		orig.preNode = town[1];
		Game.Do("wait 0.1");
		Assert.Same(town[1], orig.curNode);

		Game.Start("WaypointDemo");
		var nodes = GameObject.FindGameObjectsWithTag("Node");
		var first = nodes[0].GetComponent<Waypoint>();

		var walker = ((GameObject)UnityEngine.Object.Instantiate(Game.Get<CameraGUI>().AI)).GetComponent<AI>();
		var links = first.possibleNodes;
		first.possibleNodes = new[] { nodes[1], null, null, null };
		walker.transform.position = nodes[0].transform.position;
		walker.preNode = nodes[1];
		Game.Do("wait 0.1");
		Assert.Same(nodes[1], walker.curNode);
		Assert.Empty(Engine.Errors);
		// The links are put back so the spawned walker below uses the scene's real graph.
		first.possibleNodes = links;
		UnityEngine.Object.Destroy(walker.gameObject);

		Game.Do("click 640 360");
		var spawned = GameObject.Find("AI(Clone)").GetComponent<AI>();
		var route = new List<GameObject>();
		// Records curNode each time it changes, over 40 s.
		Game.Until(() => { if (route.LastOrDefault() != spawned.curNode) route.Add(spawned.curNode); return false; }, 40);
		Assert.True(route.Count >= 6);
		// No node repeats two steps later, so the walker never turns straight back.
		for (int i = 2; i < route.Count; i++) Assert.NotSame(route[i - 2], route[i]);
	}

	[Fact]
	public void TrafficNodeFollowsTheLightEveryFiveSecondsAndWalkersWaitAtRed()
	{
		Game.Start();
		var light = Game.Get<TrafficLight>();
		var node = GameObject.FindGameObjectsWithTag("Node").Select(n => n.GetComponent<Waypoint>()).Single(w => w.trafficNode);
		// After about 1.1 s the traffic node is red, and a walker standing on it stops.
		Game.Do("wait 1.1");
		Assert.True(node.redLight);
		var walker = GameObject.Find("WalkerOrig").GetComponent<AI_orig>();
		walker.transform.position = node.transform.position;
		walker.curNode = node.gameObject;
		Game.Do("wait 0.1");
		Assert.Equal(0f, walker.speed);
		// The node takes on the light's state only on its own five-second tick, so at about 7.2 s
		// it still shows red although the light is green, and by about 11.2 s it has turned green.
		Game.Do("wait 6");
		Assert.True(!light.redLight && node.redLight);
		Game.Do("wait 4");
		Assert.False(node.redLight);
	}

	[Fact]
	public void SoundManagerIgnoresBadIndexesKeepsTheSameBgmAndDropsSeWhenAllSourcesAreBusy()
	{
		Game.Start();
		Game.Do("wait 0.1");
		var sound = SoundManager.Instance;
		// Index 4 and index -1 are out of range and are ignored.
		sound.PlayBGM(4);
		sound.PlaySE(-1);
		sound.PlayBGM(0);
		// Asking again for the BGM that is already playing adds no output line.
		sound.PlayBGM(0);
		// Eleven requests for ten free sources give ten se_roar lines; the last one is dropped.
		for (int i = 0; i < 11; i++) sound.PlaySE(2);
		var lines = Game.Output.ToString();
		Assert.Equal(1, lines.Split('\n').Count(l => l.Contains("bgm_stage")));
		Assert.Equal(10, lines.Split('\n').Count(l => l.Contains("se_roar")));
		Assert.True(sound.isPlayingBGM());
		sound.StopBGM();
		Assert.False(sound.isPlayingBGM());

		// Of two sound managers in one level, the instance stays.
		Engine.AddLevel(9, "TwoSoundManagers", () => { for (int i = 0; i < 2; i++) new GameObject("SoundManager") { tag = "SoundManager" }.AddComponent<SoundManager>(); });
		Engine.LoadLevel("TwoSoundManagers");
		Engine.Step();
		// Only one SoundManager survives, and it is the Instance.
		Assert.True(UnityEngine.Object.FindObjectsOfType<SoundManager>().Single() == SoundManager.Instance);
	}

	[Fact]
	public void ArrowPointsAtTheClosestNodeUntilThePlayerIsPastItThenAtTheNext()
	{
		Game.Start();
		var arrow = GameObject.Find("Arrow").transform;
		Game.Do("walk 30 100", "wait 3");
		// The arrow's yaw points at the nearest node ahead.
		Assert.InRange(arrow.eulerAngles.y, 276f, 279f);
		Game.Do("walk 0 106", "wait 3");
		// Repeat(y + 1, 360) falls within 0 to 2 only when the yaw is within 1° of 0, either side.
		Assert.InRange(Mathf.Repeat(arrow.eulerAngles.y + 1f, 360f), 0f, 2f);
	}

	[Fact]
	public void GuiManagerDrawsByPriorityAndKeepsTheFirstOfTwoRegistrations()
	{
		Game.Start("WaypointDemo");
		var gui = new GameObject("GUI").AddComponent<GUIManager>();
		var order = new List<string>();
		gui.AddRenderData(GUIManager.RenderPriority.EventText, () => order.Add("text"));
		gui.AddRenderData(GUIManager.RenderPriority.TitleScene, () => order.Add("title"));
		gui.AddRenderData(GUIManager.RenderPriority.EventText, () => order.Add("second"));
		// An unnamed priority, 101, whose callback removes EventText in the middle of a pass.
		gui.AddRenderData((GUIManager.RenderPriority)101, () => { order.Add("label"); gui.RemoveRenderData(GUIManager.RenderPriority.EventText); });
		gui.RenderGUI();
		gui.RenderGUI();
		// The second EventText registration never draws. The removal still lets text draw in that
		// same pass and drops it from the next one.
		Assert.Equal(new[] { "title", "label", "text", "title", "label" }, order);
	}

	[Fact]
	public void DebugBuildsAskTheStagingServerWithBasicAuthentication()
	{
		// Release builds fetch the CSV from the public URL without an Authorization header.
		Assert.Equal("https://vr.maker.example/nativeapp/android/series.csv", InfoDefine.InfoCsvURL);
		Assert.Null(InfoDefine.AuthorizationHeader);
		Debug.isDebugBuild = true;
		try
		{
			Assert.StartsWith("https://staging.example/dinotown/csv/android/", InfoDefine.InfoCsvURL);
			Assert.StartsWith("Basic ", (string)InfoDefine.AuthorizationHeader["Authorization"]);
		}
		finally
		{
			// isDebugBuild is static, so it is reset here so that later tests do not see it.
			Debug.isDebugBuild = false;
		}
	}
}
