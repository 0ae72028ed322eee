// Stand-in for the Unity engine's player loop: not part of Unity's API. The host (example/ and
// tests/) registers level builders, feeds input and steps frames through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public sealed class Draw
		{
			public string kind, text, texture, target;
			public Rect rect;
			public float alpha;
			public override string ToString()
			{
				return string.Format("{0} {1} {2}{3} alpha {4:F2} -> {5}", kind, rect, texture != null ? "[" + texture + "] " : "", text != null ? "\"" + text + "\"" : "", alpha, target);
			}
		}

		internal sealed class Invocation { public MonoBehaviour owner; public string method; public float at, every; }

		/// <summary>Where the stand-in prints: Debug.Log, sound starts, Android calls, analytics hits.</summary>
		public static TextWriter Out = Console.Out;
		/// <summary>Exceptions thrown by game code: logged, and the frame goes on, as in Unity.</summary>
		public static List<Exception> Errors = new List<Exception>();
		/// <summary>The last frame's GUI draws.</summary>
		public static List<Draw> Draws = new List<Draw>();
		public static string loadedLevelName;
		public static int loadedLevel;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static bool building, makingAssets;
		internal static HashSet<string> pressed = new HashSet<string>();
		internal static Vector2? click;
		static object pendingLevel;
		static List<Tuple<int, string, Action>> levels = new List<Tuple<int, string, Action>>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		static Dictionary<Tuple<Type, string, int>, MethodInfo> methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();

		public static void AddLevel(int index, string name, Action build) { levels.Add(Tuple.Create(index, name, build)); }

		/// <summary>Objects made inside build are prefabs: out of the scene until instantiated.</summary>
		public static GameObject Asset(Func<GameObject> build)
		{
			makingAssets = true;
			try { return build(); } finally { makingAssets = false; }
		}

		public static void AddResource(string name, Object asset) { resources[name] = asset; }

		/// <summary>Destroys the current level and builds the given one (index or name).</summary>
		public static void LoadLevel(object level)
		{
			var entry = levels.First(l => level is int ? l.Item1 == (int)level : l.Item2 == (string)level);
			// Every root object is destroyed here, unlike Unity, where an object marked with
			// DontDestroyOnLoad survives a level load.
			foreach (var go in objects.ToList()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			touching.Clear();
			// Registered resources are dropped with the level, so a level builder must add again
			// any it needs; in Unity, assets under Resources stay loadable in every scene.
			resources.Clear();
			loadedLevel = entry.Item1;
			loadedLevelName = entry.Item2;
			building = true;
			try { entry.Item3(); } finally { building = false; }
			foreach (var go in objects.ToList()) if (go.activeInHierarchy) foreach (var c in go.components.ToList()) Wake(c);
		}

		internal static void RequestLoad(object level) { pendingLevel = level; }

		public static void Press(string name) { pressed.Add(name); }
		public static void Click(float x, float y) { click = new Vector2(x, y); pressed.Add("Fire1"); Input.mousePosition = new Vector3(x, Screen.height - y, 0); }

		/// <summary>Taps the index-th (from 1) active UI button of that name; a disabled one does nothing.</summary>
		public static bool Tap(string name, int index = 1)
		{
			var go = objects.Where(o => o.name == name && o.activeInHierarchy).Skip(index - 1).FirstOrDefault();
			var button = go == null ? null : go.GetComponent<UI.Button>();
			if (button == null || !button.enabled || button.target == null) return false;
			Call(button.target, button.method, button.argument);
			return true;
		}

		/// <summary>Sends a message to every active MonoBehaviour (pause, resume, quit).</summary>
		public static void Broadcast(string method, object value = null)
		{
			foreach (var go in objects.ToList()) if (go.activeInHierarchy) Send(go, method, value);
		}

		/// <summary>One frame: Start, Update, coroutines, invokes, triggers, OnGUI, Destroy, level load.</summary>
		public static void Step()
		{
			Time.time += Time.deltaTime;
			foreach (var b in Behaviours()) if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
			// Only Update is sent in this pass; FixedUpdate and LateUpdate, which Unity also calls
			// each frame, are never called by this loop.
			foreach (var c in objects.ToList().SelectMany(o => o.components.ToList()))
			{
				if (!Runs(c)) continue;
				var mb = c as MonoBehaviour;
				if (mb == null) c.Tick();
				else if (mb.started) Call(mb, "Update");
			}
			foreach (var co in coroutines.ToList()) Resume(co);
			foreach (var inv in invokes.ToList())
			{
				if (inv.owner.destroyed || !inv.owner.gameObject.activeInHierarchy || Time.time < inv.at) continue;
				inv.at += inv.every;
				Call(inv.owner, inv.method);
			}
			Triggers();
			Draws = new List<Draw>();
			foreach (var b in Behaviours())
			{
				if (!b.started || !Runs(b)) continue;
				GUI.color = Color.white;
				GUI.matrix = Matrix4x4.identity;
				// OnGUI runs once per frame as a Repaint, whereas Unity calls it at least for
				// layout and repaint and again for each input event.
				Call(b, "OnGUI");
			}
			foreach (var o in destroyQueue.ToList()) DestroyNow(o);
			destroyQueue.Clear();
			pressed.Clear();
			click = null;
			if (pendingLevel != null) { var l = pendingLevel; pendingLevel = null; LoadLevel(l); }
		}

		static List<MonoBehaviour> Behaviours() { return objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList(); }
		static bool Runs(Component c)
		{
			var b = c as Behaviour;
			return !c.destroyed && c.awoken && (b == null || b.enabled) && c.gameObject.activeInHierarchy;
		}

		internal static IEnumerable<Component> ActiveComponents(Type type)
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToList();
		}

		internal static void Wake(Component c)
		{
			if (c.destroyed) return;
			if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
			var b = c as Behaviour;
			if (!c.destroyed && (b == null || b.enabled) && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
		}

		internal static void WakeTree(GameObject go)
		{
			if (building || go.asset || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToList()) Wake(c);
			foreach (Transform child in go.transform) WakeTree(child.gameObject);
		}

		internal static void DisableTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (var c in go.components.OfType<Behaviour>().ToList()) if (c.enabled && c.awoken) Call(c, "OnDisable");
			foreach (Transform child in go.transform) DisableTree(child.gameObject);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			var go = o as GameObject;
			if (go != null)
			{
				DisableTree(go);
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				foreach (var c in go.components.ToList()) DestroyNow(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
				go.destroyed = true;
				return;
			}
			var comp = (Component)o;
			var b = comp as Behaviour;
			if (b != null && b.enabled && b.awoken && comp.gameObject.activeInHierarchy) Call(comp, "OnDisable");
			if (comp.awoken) Call(comp, "OnDestroy");
			comp.gameObject.components.Remove(comp);
			comp.destroyed = true;
		}

		/// <summary>Copies a hierarchy; references inside it are re-pointed at the copies.</summary>
		internal static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) { copy.transform.parent = parent; }
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (var c in source.components.Skip(1))
			{
				var cc = c.Copy();
				cc.gameObject = copy;
				cc.awoken = false;
				cc.Cloned();
				if (cc is MonoBehaviour) ((MonoBehaviour)cc).started = false;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform) Clone(child.gameObject, copy.transform, map);
			if (parent == null) foreach (var cc in map.Values.OfType<Component>()) Repoint(cc, map);
			return copy;
		}

		static void Repoint(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = f.GetValue(c);
					Object mapped;
					if (v is Object && map.TryGetValue((Object)v, out mapped)) f.SetValue(c, mapped);
					else if (v is Object[])
					{
						var a = (Object[])((Array)v).Clone();
						for (int i = 0; i < a.Length; i++) if (a[i] != null && map.TryGetValue(a[i], out mapped)) a[i] = mapped;
						f.SetValue(c, a);
					}
				}
			}
		}

		static MethodInfo Find(Type type, string name, int args)
		{
			var key = Tuple.Create(type, name, args);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
			}
			return methods[key] = m;
		}

		/// <summary>Calls a message method by name; an IEnumerator it returns runs as a coroutine.</summary>
		internal static object Call(Component c, string name, object arg = null)
		{
			var m = Find(c.GetType(), name, arg == null ? 0 : 1) ?? (arg != null ? Find(c.GetType(), name, 0) : null);
			if (m == null) return null;
			try
			{
				var r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
				// Only a Start that returns an IEnumerator is run as a coroutine; in Unity,
				// messages such as OnTriggerEnter can be coroutines too.
				if (r is IEnumerator && name == "Start") StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
				return r;
			}
			catch (TargetInvocationException e)
			{
				Errors.Add(e.InnerException);
				Out.WriteLine("Exception in " + c.GetType().Name + "." + name + ": " + e.InnerException);
				return null;
			}
		}

		internal static bool Send(GameObject go, string name, object arg)
		{
			bool received = false;
			foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (Find(c.GetType(), name, arg == null ? 0 : 1) == null && Find(c.GetType(), name, 0) == null) continue;
				received = true;
				Call(c, name, arg);
			}
			return received;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Resume(Coroutine co)
		{
			if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); return; }
			if (Time.time < co.resumeAt) return;
			Advance(co);
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e)
			{
				Errors.Add(e);
				Out.WriteLine("Exception in coroutine of " + co.owner.GetType().Name + ": " + e);
				more = false;
			}
			if (!more) { coroutines.Remove(co); return; }
			var wait = co.routine.Current as WaitForSeconds;
			// Only WaitForSeconds delays; any other yielded value, a Coroutine included, resumes
			// on the next Step, whereas Unity waits for a yielded coroutine to finish.
			co.resumeAt = wait != null ? Time.time + wait.seconds : 0f;
		}

		static void Triggers()
		{
			var colliders = ActiveComponents(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToList();
			var now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					// No Rigidbody is needed here, unlike Unity, where trigger messages need one
					// on at least one collider of the pair.
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
					var pair = Tuple.Create(a, b);
					now.Add(pair);
					string message = touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
					Send(a.gameObject, message, b);
					Send(b.gameObject, message, a);
				}
			}
			// A pair that stops overlapping just drops out of the set; no OnTriggerExit is sent,
			// as Unity would send.
			touching = now;
		}
	}
}
