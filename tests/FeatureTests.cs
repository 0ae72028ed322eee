/*
 * Plays the example's levels end to end and checks what a player would see. Game.Start resets the
 * shared static state (output writer, errors, Android calls, analytics hits, blood amount), loads
 * a level, steps one frame and reseeds Random. Game.Do feeds command strings to Program.Run, and
 * Game.Until steps frames at 30 per second while polling a condition. Most tests sample a state
 * every frame through Changes to check the order of modes, and read Engine.Draws to see which text
 * and textures were drawn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a feature of the game, through the example's levels.</summary>
public class FeatureTests
{
	/// <summary>
	/// Appends only when the value differs from the last entry, so polling every frame records each
	/// run of equal states once: Facing, Facing, Chase gives [Facing, Chase]. A state that returns
	/// after another is recorded again (A, B, A keeps three entries). The list is returned so a
	/// lambda can use it inline, as in Changes(...).Last().
	/// </summary>
	static List<T> Changes<T>(List<T> list, T value)
	{
		if (list.Count == 0 || !EqualityComparer<T>.Default.Equals(list[list.Count - 1], value)) list.Add(value);
		return list;
	}

	[Fact]
	public void LaunchAndTitleCountDownThenParkThePlayerForEvent1()
	{
		Game.Start();
		var numbers = new List<string>();
		bool title = false, flyThrough = false;
		Assert.True(Game.Until(() =>
		{
			// Takes the first drawn texture whose name starts with "number", which is the
			// count-down digit shown in that frame.
			var number = Engine.Draws.Select(d => d.texture).FirstOrDefault(t => t != null && t.StartsWith("number"));
			if (number != null) Changes(numbers, number);
			// The flags use |= so a sight in any single frame is enough.
			title |= Game.Drawn("title") && Game.Drawn("copyright");
			flyThrough |= Game.Player.GetComponent<Animation>().IsPlaying("Movie Animation");
			return Game.Scene == SceneManager.SceneType.Event1;
		}, 15));
		// Each digit appears once and in this order, because Changes folds the many frames a digit
		// stays on screen into one entry.
		Assert.Equal(new[] { "number3", "number2", "number1", "number0" }, numbers);
		Assert.True(title && flyThrough);
		// Once Event1 is reached, the player's Animation no longer holds the fly-through clip.
		Assert.Null(Game.Player.GetComponent<Animation>()["Movie Animation"]);
		Assert.Equal(Levels.Event1Position, Game.Player.transform.position);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TyrannosaurusFacesChasesCatchesAndBitesThenEvent2Follows()
	{
		Game.Start();
		Game.ToEvent1Playing();
		// Right after play begins, the remaining-time label reads 02:5 followed by a digit.
		Assert.Contains(Engine.Draws, d => d.text != null && d.text.StartsWith("02:5"));
		var trex = Game.Get<ChaseDinosaur>();
		var modes = new List<ChaseDinosaur.Mode>();
		Game.Do("walk 0 40");
		// Changes returns the list, so Last() is the current mode; the loop ends once End is
		// reached, within 15 s (450 frames).
		Assert.True(Game.Until(() => Changes(modes, trex.mode).Last() == ChaseDinosaur.Mode.End, 15));
		Assert.Equal(new[] { ChaseDinosaur.Mode.Facing, ChaseDinosaur.Mode.Chase, ChaseDinosaur.Mode.PlayerMove, ChaseDinosaur.Mode.Bite, ChaseDinosaur.Mode.End }, modes);
		// Needs at least 0.9 × 4 = 3.6 blood after the bite.
		Assert.True(BleedBehavior.BloodAmount >= 0.9f * 4);
		// The bitten player can no longer be moved.
		Assert.False(Game.Player.GetComponent<CharacterController>().enabled);
		Assert.True(Game.Until(() => Game.Scene == SceneManager.SceneType.Event2, 5));
		Assert.Equal(Levels.Event2Position, Game.Player.transform.position);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PteranodonRideFromTheTriggerToTheThankYouAndInfoScene()
	{
		Game.Start();
		Game.ToEvent2Playing();
		var pteranodon = Game.Get<Pteranodon>();
		var tween = GameObject.Find("PteranodonTween").transform;
		var modes = new List<Pteranodon.Mode>();
		var steps = new List<float>();
		bool thanks = false, crossed = false;
		Vector3 last = tween.position;
		Game.Do("walk 0 119");
		Assert.True(Game.Until(() =>
		{
			Changes(modes, pteranodon.mode);
			// Frames are fixed at 1/30 s, so each per-frame distance stands for the speed; it is
			// recorded only while the pteranodon flies.
			if (pteranodon.mode == Pteranodon.Mode.Fly) steps.Add((tween.position - last).magnitude);
			// Last is updated in every mode, so the first Fly step covers just one frame.
			last = tween.position;
			thanks |= Game.Drawn("Thank you for play.");
			crossed |= GameObject.Find("CrossPteranodon") != null;
			return Engine.loadedLevelName == "InfoScene";
		}, 60));
		Assert.Equal(new[] { Pteranodon.Mode.PlayerBeforeJump, Pteranodon.Mode.PlayerJumping, Pteranodon.Mode.PlayerAfterJump,
			Pteranodon.Mode.TakeOff, Pteranodon.Mode.Fly, Pteranodon.Mode.Landing, Pteranodon.Mode.Idle }, modes);
		// The later segments' times are shorter, so the flight speeds up.
		Assert.True(steps.Max() > steps.Skip(10).Take(10).Average() * 3);
		Assert.True(thanks && crossed);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DemoModeRunsTheWholeGameWithNoInput()
	{
		Game.Start(null, true);
		// Demo mode leaves exactly one child under NodeBunch; Single throws if there is none or
		// more than one.
		Assert.Equal("AutoNodes(Clone)", GameObject.Find("NodeBunch").transform.Cast<Transform>().Single().name);
		var trexModes = new List<ChaseDinosaur.Mode>();
		var pteranodonModes = new List<Pteranodon.Mode>();
		bool remainTime = false;
		Assert.True(Game.Until(() =>
		{
			var trex = Game.Get<ChaseDinosaur>();
			// The null checks cover frames in which the current scene has no tyrannosaurus or no
			// pteranodon.
			if (trex != null) Changes(trexModes, trex.mode);
			var pteranodon = Game.Get<Pteranodon>();
			if (pteranodon != null) Changes(pteranodonModes, pteranodon.mode);
			remainTime |= Engine.Draws.Any(d => d.text != null && d.text.Contains(":"));
			return Engine.loadedLevelName == "InfoScene";
		}, 120));
		Assert.Contains(ChaseDinosaur.Mode.Bite, trexModes);
		Assert.Contains(Pteranodon.Mode.Landing, pteranodonModes);
		// Any drawn text containing a colon would be the time label, and demo mode never shows it.
		Assert.False(remainTime);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NameLabelShowsAndSpaceStepsThroughTextModelAndClose()
	{
		Game.Start();
		Game.ToEvent1Playing();
		Game.Do("walk 0 2", "turn -45", "wait 0.1");
		// The label shows both the English and the Japanese name once the player turns toward the
		// spinosaurus.
		Assert.True(Game.Drawn("Spinosaurus") && Game.Drawn("スピノサウルス"));
		var model = GameObject.Find("ExplainManager").transform.FindChild("ModelSpinosaurus");
		// The first Space opens the text explanation, and the player is frozen while it shows.
		Game.Do("key Space", "wait 1");
		Assert.Contains(Engine.Draws, d => d.text != null && d.text.StartsWith("A long-jawed hunter"));
		Assert.False(Game.Player.GetComponent<CharacterController>().enabled);
		// The second Space shows the rotating model.
		Game.Do("key Space", "wait 1");
		float yaw = model.localEulerAngles.y;
		Game.Do("wait 0.5");
		Assert.True(Game.Drawn("ExplainTexture") && model.gameObject.activeSelf);
		// Over 0.5 s (15 frames) the model turns by 9° to 11°, roughly 20° a second.
		Assert.InRange(model.localEulerAngles.y - yaw, 9f, 11f);
		// The third Space closes the explanation, hides the model and frees the player again.
		Game.Do("key Space", "wait 1");
		Assert.DoesNotContain(Engine.Draws, d => d.kind == "Box");
		Assert.False(model.gameObject.activeSelf);
		Assert.True(Game.Player.GetComponent<CharacterController>().enabled);
	}

	[Fact]
	public void CameraButtonSwitchesToDualAndDrawsTheGuiIntoTheRightEyeTexture()
	{
		Game.Start();
		Game.Until(() => Game.Scene == SceneManager.SceneType.Title, 2);
		// The click lands at the camera button's place on the fixed 1280×720 screen.
		Game.Do("wait 3", "click 1100 650", "wait 0.1");
		var tracker = Game.Get<MELVIZAHeadTracker>();
		Assert.Equal(MELVIZAHeadTracker.CameraMode.eDUAL, tracker.cameraMode);
		Assert.Same(tracker.rightCamera, tracker.currentCamera);
		var guiObject = GameObject.Find("OVRGUIObjectMain(Clone)");
		// In dual mode the GUI object hangs under the right camera.
		Assert.Same(tracker.rightCamera.transform, guiObject.transform.parent);
		// The title is drawn into a screen-sized texture, while the button is still drawn to the
		// screen.
		Assert.Equal("texture 1280x720", Engine.Draws.First(d => d.texture == "title").target);
		Assert.Equal("screen", Engine.Draws.First(d => d.kind == "Button").target);
		Game.Do("click 1100 650", "wait 0.1");
		Assert.Equal(MELVIZAHeadTracker.CameraMode.eSIMPLE, tracker.cameraMode);
		Assert.Equal("screen", Engine.Draws.First(d => d.texture == "title").target);
	}

	[Fact]
	public void InfoScreenListsTheAppsAndOpensThemThroughTheAndroidSide()
	{
		Game.Start("InfoScene", false, true, Path.Combine(Game.Root, "stubs", "info-server"));
		Game.Do("wait 0.5");
		var entries = Game.Get<InfoManager>().scrollViewContent.Cast<Transform>().Select(t => t.GetComponent<Image>()).ToList();
		// The middle entry's image fails to load and gets the banner_failure sprite.
		Assert.Equal(new[] { "skytrain.png", "banner_failure", "moonwalk.png" }, entries.Select(i => i.sprite.name));
		Assert.Equal(new[] { true, true, false }, entries.Select(i => i.GetComponent<Button>().enabled));
		Assert.True(GameObject.Find("ScrollBar") != null);
		// The third entry's button is disabled, so its tap produces no Android call.
		Game.Do("tap AppEntry(Clone) 1", "tap AppEntry(Clone) 3", "tap VRBanner");
		Assert.Equal(new[] { "openApp com.example.skytrain", "openURL http://vr.maker.example/" },
			AndroidJavaObject.Calls.Select(c => c[1] + " " + c[2]));
		Assert.Equal(new[] { "event お知らせ画面 / SKYTRAIN / バナータップ / 0", "event お知らせ画面 / VR / バナータップ / 0" },
			GoogleAnalyticsForApps.Hits.Skip(GoogleAnalyticsForApps.Hits.Count - 2));
		Game.Do("tap BackButton", "wait 0.5");
		Assert.Equal(0, Engine.loadedLevel);

		// With the default missing server the CSV cannot be read, so the only Android call is a
		// native dialog and the list stays empty; Start has cleared Calls beforehand, which lets
		// Single succeed.
		Game.Start("InfoScene");
		Game.Do("wait 0.2");
		Assert.Equal("showNativeDialog", AndroidJavaObject.Calls.Single()[1]);
		Assert.Empty(Game.Get<InfoManager>().scrollViewContent.Cast<Transform>());
	}

	[Fact]
	public void AnalyticsSendsOneLaunchEventAndSessionsOnPauseResumeAndQuit()
	{
		// The flag is static and outlives earlier tests in the same process, so the launch event
		// is expected only when it has not been sent yet.
		bool sentBefore = (bool)typeof(GoogleAnalyticsManager).GetField("sentInitialTrack", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		Game.Start("InfoScene");
		// Loading InfoScene twice gives two start events; pause and resume add a session end and a
		// session start.
		Game.Do("wait 0.1", "load InfoScene", "wait 0.1", "pause", "resume");
		Engine.Broadcast("OnApplicationQuit");
		var hits = GoogleAnalyticsForApps.Hits;
		Assert.Equal(sentBefore ? 0 : 1, hits.Count(h => h.Contains("アプリ起動")));
		Assert.Equal(2, hits.Count(h => h == "event お知らせ画面 /  / スタート / 0"));
		// Pause, resume and quit, in that order, give end, start, end.
		Assert.Equal(new[] { "session end", "session start", "session end" }, hits.Skip(hits.Count - 3));
	}

	[Fact]
	public void SoundManagerPlaysAndTheTyrannosaurusRoarsPeriodically()
	{
		Game.Start();
		var dino = Game.Get<DinoSounder>();
		// With a one-second interval, 2.5 s (75 frames) gives two roars.
		dino.playInterval = 1f;
		Game.Do("wait 2.5");
		Assert.Equal(2, Regex.Matches(Game.Output.ToString(), "trex_roar").Count);
		Assert.Equal(0.1f, dino.audioSource.volume);
		dino.stopFlag = true;
		var sound = SoundManager.Instance;
		// Index 0 plays the BGM, 1 the SE and 11 the voice.
		var sources = sound.GetComponents<AudioSource>();
		Assert.Equal("bgm_title", sources[0].clip.name);
		sound.PlaySE(2);
		sound.PlayVoice(0);
		sound.volume.SE = 0.5f;
		sound.volume.Mute = true;
		Game.Do("wait 0.1");
		Assert.Equal("se_roar", sources[1].clip.name);
		Assert.Equal("voice_guide", sources[11].clip.name);
		// Volume and mute, set after playback started, reach the playing source within one frame.
		Assert.True(sources[1].isPlaying && sources[1].mute && sources[1].volume == 0.5f);
		Game.Do("wait 2");
		// After stopFlag is set, no further roar is logged.
		Assert.Equal(2, Regex.Matches(Game.Output.ToString(), "trex_roar").Count);
	}

	[Fact]
	public void TownLifeWalkersLightsCrowdArrowFireAndDevice()
	{
		Game.Start();
		var walker = GameObject.Find("Walker").GetComponent<AI>();
		var orig = GameObject.Find("WalkerOrig").GetComponent<AI_orig>();
		var taker = walker.gameObject.AddComponent<DamageTaker>();
		var light = Game.Get<TrafficLight>();
		var crowd = GameObject.Find("Crowd").GetComponent<Animation>();
		var visited = new HashSet<GameObject>();
		var origStart = orig.transform.position;
		var spotlight = GameObject.Find("Spotlight").transform;
		var spotlightStart = spotlight.eulerAngles;
		bool green = false, cheered = false;
		// The condition is always false, so all 45 s (1350 frames) run and the result is ignored.
		Game.Until(() =>
		{
			visited.Add(walker.curNode);
			green |= !light.redLight && light.light.color.g == 1f;
			cheered |= crowd.IsPlaying("laugh") || crowd.IsPlaying("rally");
			return false;
		}, 45);
		Assert.True(visited.Count >= 3 && green && cheered);
		Assert.NotEqual(spotlightStart, spotlight.eulerAngles);
		// DamageTaker counts each Damage message, so the fire reached the walker at least once.
		Assert.True(taker.hits >= 1);
		Assert.NotEqual(origStart, orig.transform.position);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Null(Game.Get<DeviceInitializer>());
		// The FPS label shows 30.00 because deltaTime is fixed at 1/30 s.
		Assert.True(Game.Drawn("30.00 FPS"));
	}

	[Fact]
	public void WaypointDemoSpawnsWalkersOnTheGroundAndLoadsTheNextScene()
	{
		Game.Start("WaypointDemo");
		var gui = Game.Get<CameraGUI>();
		Assert.Equal(4, gui.x);
		// A click at the screen centre spawns one walker, which lands off the origin on the
		// ground.
		Game.Do("click 640 360", "wait 2");
		var spawned = GameObject.Find("AI(Clone)");
		Assert.Equal(1, gui.y);
		Assert.True(Game.Drawn("# if AI = 1"));
		Assert.NotEqual(Vector3.zero, spawned.transform.position);
		// A click at the top-left corner loads the Main level.
		Game.Do("click 20 10");
		Assert.Equal("Main", Engine.loadedLevelName);
	}
}
