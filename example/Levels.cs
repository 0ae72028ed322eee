/*
 * Registers BuildMain, BuildInfo and BuildWaypointDemo with Engine as levels 0 to 2. Each builder
 * creates its level's GameObjects through a few helpers. Obj makes a tagged, positioned object
 * that can be parented or left inactive. Add attaches a component and fills its fields through a
 * callback. Node, Walker, Dinosaur, Nodes and Route assemble groups that recur. Objects are wired
 * to each other through references held in local variables, so an object has to exist before any
 * component that points at it. The two static flags are read only inside BuildMain, so they must
 * be set before level 0 is built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's levels as the engine's scene files would hold them: objects, tags, components
/// and Inspector values, with blank placeholder art and sound of the right sizes and lengths.
/// </summary>
public static class Levels
{
	/// <summary>
	/// Copied into GlobalSettings by BuildMain; Program sets it from --auto before registering and
	/// loading.
	/// </summary>
	public static bool autoPlayerMode;
	public static bool explainEnabled = true;

	/// <summary>
	/// Event1Position is where the player starts, and it is also handed to SceneTitle and to
	/// SceneEvent2 as its title position. Event2Position goes to SceneEvent1.
	/// </summary>
	public static readonly Vector3 Event1Position = new Vector3(0, 1, 0);
	public static readonly Vector3 Event2Position = new Vector3(0, 1, 100);
	/// <summary>
	/// Places the pteranodon group and is also the base of the crossing observer's position.
	/// </summary>
	public static readonly Vector3 PteranodonPosition = new Vector3(0, 0, 120);

	public static void Register()
	{
		Engine.AddLevel(0, "Main", BuildMain);
		Engine.AddLevel(1, "InfoScene", BuildInfo);
		Engine.AddLevel(2, "WaypointDemo", BuildWaypointDemo);
	}

	/// <summary>
	/// The position is local to the parent, so it is a world position only when parent is null.
	/// Deactivation happens last, after parenting and positioning.
	/// </summary>
	static GameObject Obj(string name, Vector3 position, GameObject parent = null, string tag = "Untagged", bool active = true)
	{
		var go = new GameObject(name) { tag = tag };
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = position;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The callback runs right after AddComponent. Returning the component lets callers keep it as
	/// a reference for later wiring.
	/// </summary>
	static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		var c = go.AddComponent<T>();
		if (set != null) set(c);
		return c;
	}

	static Texture2D Tex(string name, int width = 256, int height = 128) { return new Texture2D(width, height) { name = name }; }
	static AnimationClip Clip(string name, float length, WrapMode mode = WrapMode.Default) { return new AnimationClip { name = name, length = length, wrapMode = mode }; }
	/// <summary>
	/// Mono, 44100 samples per second, with the sample count truncated to an int: 2 seconds gives
	/// 88200 samples.
	/// </summary>
	static AudioClip Sound(string name, float seconds = 1f) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }

	/// <summary>
	/// With no clips this still adds an empty Animation, as the player's call does.
	/// </summary>
	static Animation Anim(GameObject go, params AnimationClip[] clips)
	{
		var animation = Add<Animation>(go);
		foreach (var clip in clips) animation.AddClip(clip, clip.name);
		return animation;
	}

	/// <summary>
	/// All four possibleNodes slots start as null. trafficNode is true only when a light is given,
	/// so the flag and the reference always agree.
	/// </summary>
	static GameObject Node(GameObject parent, Vector3 position, bool action = false, GameObject trafficLight = null)
	{
		var node = Obj("Node", position, parent, "Node");
		Add<Renderer>(node);
		Add<BoxCollider>(node);
		Add<Rigidbody>(node);
		Add<Waypoint>(node, w => { w.possibleNodes = new GameObject[4]; w.actionNode = action; w.trafficNode = trafficLight != null; w.trafficLight = trafficLight; });
		return node;
	}

	static GameObject Walker(string name, Vector3 position, string tag, bool dontBackTrack)
	{
		var walker = Obj(name, position, null, tag);
		Anim(walker, Clip("idle", 1, WrapMode.Loop), Clip("walk", 1, WrapMode.Loop), Clip("run", 1, WrapMode.Loop));
		Add<AI>(walker, a => { a.speed = 2f; a.doesActions = true; a.dontBackTrack = dontBackTrack; });
		return walker;
	}

	static GameObject Dinosaur(string name, Vector3 position, int id, ExplainManager.DinosaurType type, string japaneseName, string explainText)
	{
		var dinosaur = Obj(name, position);
		Anim(dinosaur, Clip("idle", 1, WrapMode.Loop), Clip("walk", 1, WrapMode.Loop), Clip("run", 1, WrapMode.Loop));
		Add<AI>(dinosaur);
		Add<NameLabel>(dinosaur, l => { l.id = id; l.englishName = name; l.japaneseName = japaneseName; l.visibilityLength = 30f; l.explainText = explainText; l.dinosaurType = type; });
		return dinosaur;
	}

	/// <summary>
	/// Four nodes at the local corners (0,0,0), (side,0,0), (side,0,side) and (0,0,side) under a
	/// root at the origin. Only the second corner is an action node and only the third is a traffic
	/// node. With side 8 the traffic node sits at (8,0,8).
	/// </summary>
	static GameObject Nodes(string name, float side, GameObject trafficLight)
	{
		var root = Obj(name, Vector3.zero);
		Node(root, new Vector3(0, 0, 0));
		Node(root, new Vector3(side, 0, 0), true);
		Node(root, new Vector3(side, 0, side), false, trafficLight);
		Node(root, new Vector3(0, 0, side));
		return root;
	}

	/// <summary>
	/// Creates one RouteNode child per position and fills moveSpeeds (all 4) and rotateForward (all
	/// true) to match the positions' length. waits and commands are stored exactly as passed; both
	/// calls below pass one entry per position.
	/// </summary>
	static AutoPlayerNodeParam Route(string name, ChaseDinosaur chaseDinosaur, Pteranodon pteranodon, Vector3[] positions, float[] waits, AutoPlayerNodeParam.Command[] commands)
	{
		var route = Obj(name, Vector3.zero);
		var nodes = Array.ConvertAll(positions, p => Obj("RouteNode", p, route));
		return Add<AutoPlayerNodeParam>(route, r =>
		{
			r.nodes = nodes;
			r.waitTimesAtArrived = waits;
			r.moveSpeeds = Array.ConvertAll(positions, p => 4f);
			r.commandsAtArrived = commands;
			r.rotateForward = Array.ConvertAll(positions, p => true);
			r.chaseDinosaur = chaseDinosaur;
			r.pteranodon = pteranodon;
		});
	}

	static void BuildMain()
	{
		// One 4x4 texture is shared by GUIManager, ExplainManager, SceneManager and SceneLaunch.
		var black = Tex("black", 4, 4);
		Add<GlobalSettings>(Obj("GlobalSettings", Vector3.zero, null, "GlobalSettings"), s => { s.autoPlayerMode = autoPlayerMode; s.isExplainEnabled = explainEnabled; });
		Add<SoundManager>(Obj("SoundManager", Vector3.zero, null, "SoundManager"), s =>
		{
			// The array order is the index scheme. In BGM, bgm_stage is 0 (BGM_STAGE) and
			// bgm_pteranodon is 3 (BGM_PTERANODON). In SE, se_play is 4 (SE_PLAY) and the
			// following three entries continue SE_FLAPPING1, SE_FLAPPING2 and SE_POYON up to index
			// 7.
			s.BGM = new[] { Sound("bgm_stage", 60), Sound("bgm_chase", 30), Sound("bgm_title", 30), Sound("bgm_pteranodon", 60) };
			s.SE = new[] { Sound("se_bite"), Sound("se_chase"), Sound("se_roar", 2), Sound("se_start"), Sound("se_play"), Sound("se_flapping1"), Sound("se_flapping2"), Sound("se_poyon") };
			s.Voice = new[] { Sound("voice_guide", 3) };
		});

		// The player, its head tracker and cameras.
		var player = Obj("First Person Controller", Event1Position, null, "Player");
		Add<CharacterController>(player);
		Add<FPSInputController>(player);
		Add<CharacterMotor>(player);
		Anim(player);
		var tracker = Obj("MELVIZAHeadTracker", new Vector3(0, 0.8f, 0), player);
		var single = Add<Camera>(Obj("CameraSingle", Vector3.zero, tracker));
		// The eye cameras sit 0.03 to either side and start disabled. Single mode is the head
		// tracker's default cameraMode (eSIMPLE, the enum's first value), so this start state
		// matches it. ChangeCameraMode swaps which set is enabled.
		var left = Add<Camera>(Obj("CameraLeft", new Vector3(-0.03f, 0, 0), tracker), c => c.enabled = false);
		var right = Add<Camera>(Obj("CameraRight", new Vector3(0.03f, 0, 0), tracker), c => c.enabled = false);
		Add<MELVIZAHeadTracker>(tracker, h => { h.singleCamera = single; h.leftCamera = left; h.rightCamera = right; });

		var gui = Add<GUIManager>(Obj("GUIManager", Vector3.zero, null, "GUIManager"), g =>
		{
			g.blackTexture = black;
			// The right eye camera is the one the head tracker reports in dual mode.
			g.cameraRight = right;
			g.buttonEyeSingle = Tex("button_eye_single", 200, 80);
			g.buttonEyeDual = Tex("button_eye_dual", 200, 80);
			g.singleButtonStyle = new GUIStyle();
			g.dualButtonStyle = new GUIStyle();
		});
		// Registered by name as a resource whose object the lambda builds.
		Engine.AddResource("OVRGUIObjectMain", Engine.Asset(() => { var o = Obj("OVRGUIObjectMain", new Vector3(0, 0, 1)); Add<Renderer>(o); return o; }));

		// The tyrannosaurus on its waypoints.
		foreach (var p in new[] { new Vector3(-4, 0, 56), new Vector3(4, 0, 56), new Vector3(4, 0, 64), new Vector3(-4, 0, 64) }) Node(null, p);
		// Stands at the centre of the four waypoints just made: x from -4 to 4 and z from 56 to 64
		// give (0,0,60), the same point as startPosition.
		var trex = Obj("Tyrannosaurus", new Vector3(0, 0, 60));
		Anim(trex, Clip("walk", 1, WrapMode.Loop), Clip("idle", 1, WrapMode.Loop), Clip("run", 0.8f), Clip("bite", 1f));
		Add<NavMeshAgent>(trex);
		Add<AudioSource>(trex);
		Add<DinoSounder>(trex, d => { d.audioClip = Sound("trex_roar", 2); d.playInterval = 8f; });
		// A yaw of 180 turns its forward axis toward -z, the side where the player starts at z 0.
		var chaseDinosaur = Add<ChaseDinosaur>(trex, c => { c.startPosition = new Vector3(0, 0, 60); c.startRotation = new Vector3(0, 180, 0); c.speed = 1f; });
		Obj("BiteTarget", new Vector3(0, 3, 4), trex);

		// The pteranodon and its flight path.
		var path = new List<Vector3> { new Vector3(-90, 12, -8.5f), new Vector3(-60, 20, -8.5f), new Vector3(-30, 24, 10), new Vector3(0, 20, 30), new Vector3(20, 10, 30), new Vector3(30, 2, 20) };
		// The path nodes are world-space points used by the pteranodon's tween.
		var tweenPath = Add<iTweenPath>(Obj("mobile_path", Vector3.zero), p => { p.pathName = "mobile_path"; p.nodes = path; });
		var pteranodonGroup = Obj("PteranodonGroup", PteranodonPosition);
		var ptera = Obj("Pteranodon", Vector3.zero, pteranodonGroup);
		Add<BoxCollider>(ptera, b => { b.isTrigger = true; b.center = new Vector3(0, 1, 0); b.size = new Vector3(6, 4, 6); });
		Anim(ptera, Clip("takeOff", 2), Clip("flying", 1, WrapMode.Loop), Clip("landing", 2));
		Obj("Bip01", new Vector3(0, 2, 0), Obj("pter_Dummy", Vector3.zero, ptera));
		var tween = Obj("PteranodonTween", Vector3.zero);
		var pteranodon = Add<Pteranodon>(ptera, p => { p.tweenObject = tween; p.tweenPath = tweenPath; });
		// Created inactive.
		var crossing = Obj("CrossPteranodon", new Vector3(60, 12, 138.5f), null, "Untagged", false);
		// Offsets the group position by the third path node's offset from the first. (0,0,120) +
		// (-30,24,10) - (-90,12,-8.5) gives (60,12,138.5), the same point as CrossPteranodon.
		Add<CrossPteranodonObserver>(Obj("CrossPteranodonObserver", PteranodonPosition + path[2] - path[0]), o => { o.pteranodon = ptera.transform; o.crossPteranodon = crossing; });

		// Explanations: six models and a camera rendering them into a texture.
		var explain = Obj("ExplainManager", new Vector3(0, -100, 0));
		// Each model is an inactive child at local (0,0,3). That puts it at world (0,-100,3),
		// three units straight ahead of ExplainCamera, which sits at the manager's origin with no
		// rotation.
		Func<string, GameObject> model = n => { var m = Obj(n, new Vector3(0, 0, 3), explain, "Untagged", false); Add<ExplainDinosaurBehaviour>(m); return m; };
		Add<ExplainManager>(explain, e =>
		{
			e.ankylosaurus = model("ModelAnkylosaurus");
			e.carnotaurus = model("ModelCarnotaurus");
			e.pteranodon = model("ModelPteranodon");
			e.spinosaurus = model("ModelSpinosaurus");
			e.stegosaurus = model("ModelStegosaurus");
			e.velociraptor = model("ModelVelociraptor");
			e.blackTexture = black;
		});
		// Renders into a 280 by 280 texture with a 16-bit depth buffer.
		Add<Camera>(Obj("ExplainCamera", Vector3.zero, explain), c => c.targetTexture = new RenderTexture(280, 280, 16) { name = "ExplainTexture" });
		// Ids 1 and 2. The same two objects are given to SceneEvent1 below.
		var spinosaurus = Dinosaur("Spinosaurus", new Vector3(-6, 0, 8), 1, ExplainManager.DinosaurType.Spinosaurus, "スピノサウルス", "A long-jawed hunter with a tall sail on its back, at home in rivers.");
		var ankylosaurus = Dinosaur("Ankylosaurus", new Vector3(8, 0, 10), 2, ExplainManager.DinosaurType.Ankylosaurus, "アンキロサウルス", "A heavy plant-eater in bony armour that swings a club on its tail.");

		// Town life.
		var trafficLight = Obj("TrafficLight", new Vector3(-28, 3, 4));
		// The same light is passed into both node sets, so each set's traffic node refers to this
		// one object.
		Add<Light>(trafficLight);
		Add<TrafficLight>(trafficLight);
		Add<NodeBunchBehaviour>(Obj("NodeBunch", new Vector3(-40, 0, 0)), b =>
		{
			// The normal set's square has sides of 8; the demo-mode set's has sides of 6.
			b.normalModeNodesPrefab = Engine.Asset(() => Nodes("Nodes", 8, trafficLight));
			b.autoPlayerModeNodesPrefab = Engine.Asset(() => Nodes("AutoNodes", 6, trafficLight));
		});
		// A 1x1x2 box centred one unit up spans the walker from its feet to a height of 2. This
		// walker may backtrack.
		Add<BoxCollider>(Walker("Walker", new Vector3(-40, 0, -6), "Untagged", false), b => { b.center = new Vector3(0, 1, 0); b.size = new Vector3(1, 2, 1); });
		var walkerOrig = Obj("WalkerOrig", new Vector3(-31, 0, 9));
		Anim(walkerOrig, Clip("idle", 1, WrapMode.Loop), Clip("walk", 1, WrapMode.Loop), Clip("run", 1, WrapMode.Loop));
		Add<Rigidbody>(walkerOrig);
		Add<AI_orig>(walkerOrig, a => a.speed = 2f);
		var crowd = Obj("Crowd", new Vector3(-20, 0, 12));
		Anim(crowd, Clip("weightshiftidle", 2, WrapMode.Loop), Clip("laugh", 2), Clip("rally", 3));
		Add<CrowdMENS>(crowd);
		Add<SpotlightBehavior>(Obj("Spotlight", new Vector3(-20, 10, 0)));
		var fire = Obj("Fire", new Vector3(-40, 1.2f, -3));
		Add<BoxCollider>(fire, b => { b.isTrigger = true; b.size = new Vector3(2, 2, 2); });
		Add<SimpleFire>(fire);
		Add<HUDFPS>(Obj("HUDFPS", Vector3.zero));
		Add<DeviceInitializer>(Obj("DeviceInitializer", Vector3.zero));

		// The route arrow toward the pteranodon.
		ArrowNode next = null;
		// Nodes are created from the far end back. The node at 120 gets a null target, 112 targets
		// 120, and 104 targets 112, so following targets leads forward to z 120.
		foreach (var z in new[] { 120f, 112f, 104f })
		{
			var target = next;
			next = Add<ArrowNode>(Obj("ArrowNode", new Vector3(0, 0, z), null, "ArrowNode"), n => n.targetNode = target);
		}
		// A child of the player, two units ahead of it.
		Add<ArrowBehaviour>(Obj("Arrow", new Vector3(0, 0, 2), player), a => a.player = player.transform);

		// The demo mode's routes.
		var route1 = Route("AutoPlayerNodeParam1", chaseDinosaur, pteranodon,
			new[] { new Vector3(0, 0, 20), new Vector3(0, 0, 28), new Vector3(0, 0, 33) }, new[] { 0.5f, 3f, 10f },
			new[] { AutoPlayerNodeParam.Command.Wait, AutoPlayerNodeParam.Command.DinoFaceAndWait, AutoPlayerNodeParam.Command.DinoChase });
		// Route 1 stops at z 20, 28 and 33, ending with the tyrannosaurus chase. Route 2 stops at
		// z 108 and 114, ending with RideOnPtera just short of the pteranodon at z 120. Both
		// routes exist before they are attached to the player on the next statement.
		var route2 = Route("AutoPlayerNodeParam2", chaseDinosaur, pteranodon,
			new[] { new Vector3(0, 0, 108), new Vector3(0, 0, 114) }, new[] { 0.5f, 0f },
			new[] { AutoPlayerNodeParam.Command.Wait, AutoPlayerNodeParam.Command.RideOnPtera });
		Add<MELVIZAPlayerBehaviour>(player, p => { p.autoPlayerNodeParam1 = route1; p.autoPlayerNodeParam2 = route2; });

		// The scene manager and its four scenes, inactive until it starts them.
		var sceneManager = Obj("SceneManager", Vector3.zero, null, "SceneManager");
		Add<SceneManager>(sceneManager, s => s.blackTexture = black);
		Add<SceneLaunch>(Obj("SceneLaunch", Vector3.zero, sceneManager, "Untagged", false), s => { s.dialogSkin = new GUISkin(); s.blackTexture = black; });
		Add<SceneTitle>(Obj("SceneTitle", Vector3.zero, sceneManager, "Untagged", false), t =>
		{
			t.guiManager = gui;
			// The same start point is used in both normal and demo mode.
			t.event1Position = t.event1PositionAtAutoPlayerMode = Event1Position;
			t.moveAnimation = Clip("fly-through", 20f);
			// Index n of numbers is the texture for the digit n.
			t.countDownParams = new HUDCountDown.Params { numbers = new[] { Tex("number0", 64, 64), Tex("number1", 64, 64), Tex("number2", 64, 64), Tex("number3", 64, 64) }, start = Tex("start", 256, 64) };
			t.titleImages = new[] { Tex("logo"), Tex("push"), Tex("copyright", 512, 32), Tex("title", 512, 256), Tex("title_bg", 1280, 720) };
			// One scale per entry of titleImages, in the same order.
			t.scaleListOVR = new[] { 0.5f, 0.5f, 0.5f, 0.5f, 1f };
		});
		Add<SceneEvent1>(Obj("SceneEvent1", Vector3.zero, sceneManager, "Untagged", false), e =>
		{
			e.guiManager = gui;
			e.tyrannosaurus = trex;
			// The group is passed here, not the Pteranodon child that carries the component.
			e.pteranodon = pteranodonGroup;
			e.spinosaurus = spinosaurus;
			e.ankylosaurus = ankylosaurus;
			e.event2Position = Event2Position;
		});
		Add<SceneEvent2>(Obj("SceneEvent2", Vector3.zero, sceneManager, "Untagged", false), e =>
		{
			e.guiManager = gui;
			e.tyrannosaurus = trex;
			e.pteranodon = pteranodonGroup;
			e.titlePosition = Event1Position;
		});
	}

	/// <summary>
	/// Creating the object with a RectTransform makes the cast on its transform valid. A null
	/// parent leaves it at the root.
	/// </summary>
	static RectTransform UI(string name, RectTransform parent)
	{
		var go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.parent = parent;
		return (RectTransform)go.transform;
	}

	static void BuildInfo()
	{
		var manager = Obj("InfoManager", Vector3.zero, null, "GameController");
		Add<GoogleAnalyticsManager>(manager);
		Add<DialogManager>(manager);
		var info = Add<InfoManager>(manager);
		var canvas = UI("Canvas", null);
		// Each button gets an Image plus a Button that names a target, a method and an argument.
		// The three banners all call OnBannerClicked and differ only by the arguments 1, 2 and 3.
		Func<string, Component, string, object, RectTransform> button = (name, target, method, argument) =>
		{
			var b = UI(name, canvas);
			Add<Image>(b.gameObject);
			Add<Button>(b.gameObject, x => { x.target = target; x.method = method; x.argument = argument; });
			return b;
		};
		info.staticContent = UI("StaticContent", canvas);
		info.scrollView = UI("ScrollView", canvas);
		info.scrollViewContent = UI("Content", info.scrollView);
		// 30 units of padding left and right and 20 between entries, laid out in a row.
		Add<HorizontalLayoutGroup>(info.scrollViewContent.gameObject, g => { g.padding = new RectOffset { left = 30, right = 30 }; g.spacing = 20; });
		info.scrollBar = UI("ScrollBar", canvas);
		info.vrBanner = button("VRBanner", info, "OnBannerClicked", 1);
		info.melvizaBanner = button("MelvizaBanner", info, "OnBannerClicked", 2);
		info.elrevanBanner = button("ElrevanBanner", info, "OnBannerClicked", 3);
		button("BackButton", info, "OnBackClicked", null);
		// An entry has a fully transparent Image and an AppButton whose failure sprite covers a
		// whole 480 by 240 texture. Its Button calls OnClicked on that AppButton with no argument.
		info.scrollViewEntryPrefab = Engine.Asset(() =>
		{
			var entry = UI("AppEntry", null).gameObject;
			Add<Image>(entry, i => i.color = new Color(1, 1, 1, 0));
			var app = Add<AppButton>(entry, a => a.failureSprite = Sprite.Create(Tex("banner_failure", 480, 240), new Rect(0, 0, 480, 240), Vector2.zero));
			Add<Button>(entry, b => { b.target = app; b.method = "OnClicked"; });
			Add<LayoutElement>(entry);
			return entry;
		});
	}

	static void BuildWaypointDemo()
	{
		// A flat 40 by 40 slab, 0.2 thick.
		Add<BoxCollider>(Obj("Ground", Vector3.zero, null, "Ground"), b => b.size = new Vector3(40, 0.2f, 40));
		// Each node's Inspector slots hold both neighbours, so a walker that never backtracks finds a way on.
		var nodes = Array.ConvertAll(new[] { new Vector3(-4, 0, -4), new Vector3(4, 0, -4), new Vector3(4, 0, 4), new Vector3(-4, 0, 4) }, p => Node(null, p));
		// Adding 3 instead of subtracting 1 keeps the index non-negative. For i 0 the next node is
		// nodes[1] and the previous is nodes[3]; for i 3 they are nodes[0] and nodes[2]. The pair
		// fills all four slots twice.
		for (int i = 0; i < 4; i++)
		{
			GameObject next = nodes[(i + 1) % 4], previous = nodes[(i + 3) % 4];
			nodes[i].GetComponent<Waypoint>().possibleNodes = new[] { next, previous, next, previous };
		}
		// The walker prefab is tagged Player and never backtracks.
		var prefab = Engine.Asset(() => Walker("AI", Vector3.zero, "Player", true));
		var camera = Obj("Camera", new Vector3(0, 20, -20));
		// From (0,20,-20), a 45 degree pitch points the camera along (0,-1,1), which passes
		// through the origin at the centre of the square.
		camera.transform.eulerAngles = new Vector3(45, 0, 0);
		Add<Camera>(camera);
		Add<CameraGUI>(camera, g => { g.AI = prefab; g.nextScene = "Main"; g.stats = true; });
	}
}
