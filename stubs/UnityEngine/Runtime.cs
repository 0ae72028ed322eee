// Stand-in for the Unity engine's runtime services: time, screen, input, application, debug,
// textures, resources, WWW, the Android bridge, yield instructions and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Fixed at one thirtieth of a second in this stub, unlike Unity, where it is the time the
		/// last frame actually took.
		/// </summary>
		public static float deltaTime { get { return 1f / 30f; } }
		public static float time { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 here, unlike Unity, which reports the real screen or window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum KeyCode { None = 0, Space = 32 }

	/// <summary>Keys and virtual buttons pressed by the host are down for one frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown(KeyCode key) { return Engine.pressed.Contains(key.ToString()); }
		public static bool GetButtonDown(string name) { return Engine.pressed.Contains(name); }
		/// <summary>
		/// True in the frame the button is pressed, just like GetButtonDown, unlike Unity, where it
		/// is true in the frame the button is released.
		/// </summary>
		public static bool GetButtonUp(string name) { return Engine.pressed.Contains(name); }
	}

	public enum RuntimePlatform { Android = 11 }

	public static class Application
	{
		/// <summary>
		/// Always Android here, unlike Unity, which reports the platform that is actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate;
		/// <summary>The level is changed at the end of the frame.</summary>
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
	}

	public static class Debug
	{
		/// <summary>A release player unless set.</summary>
		public static bool isDebugBuild { get; set; }
		public static void Log(object message) { Engine.Out.WriteLine(message); }
		public static void LogWarning(object message) { Engine.Out.WriteLine("Warning: " + message); }
		/// <summary>
		/// Draws nothing here, while Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Size from the PNG header; null when the bytes are not a PNG.</summary>
		internal static Texture2D FromPng(string name, byte[] data)
		{
			if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return null;
			Func<int, int> be = i => data[i] << 24 | data[i + 1] << 16 | data[i + 2] << 8 | data[i + 3];
			return new Texture2D(be(16), be(20)) { name = name };
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture.name }; }
	}

	/// <summary>Prefabs the host registered, else PNGs from Resources/.</summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			Object o;
			if (Engine.resources.TryGetValue(path, out o)) return o;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			return File.Exists(file) ? Texture2D.FromPng(path, File.ReadAllBytes(file)) : null;
		}
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	/// <summary>
	/// GET over HTTP or file://, finished before the next frame. The environment variable
	/// WWW_URL_MAP ("prefix=replacement;...") points the code's server URLs at this machine.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string error { get; private set; }
		byte[] bytes;
		public string url { get; private set; }
		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return Texture2D.FromPng(Path.GetFileName(url), bytes ?? new byte[0]) ?? new Texture2D(8, 8) { name = "?" }; } }

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			foreach (var pair in (Environment.GetEnvironmentVariable("WWW_URL_MAP") ?? "").Split(';').Select(p => p.Split(new[] { '=' }, 2)))
			{
				if (pair.Length == 2 && url.StartsWith(pair[0])) { url = pair[1] + url.Substring(pair[0].Length); break; }
			}
			this.url = url;
			try
			{
				if (url.StartsWith("file://")) { bytes = File.ReadAllBytes(new Uri(url).LocalPath); return; }
				var request = new HttpRequestMessage(HttpMethod.Get, url);
				if (headers != null) foreach (DictionaryEntry h in headers) request.Headers.TryAddWithoutValidation((string)h.Key, (string)h.Value);
				var response = client.Send(request);
				if (!response.IsSuccessStatusCode) { error = (int)response.StatusCode + " " + response.ReasonPhrase; return; }
				bytes = response.Content.ReadAsByteArrayAsync().Result;
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}
	}

	public class WWWForm
	{
		public Hashtable headers { get { return new Hashtable(); } }
	}

	/// <summary>The Android side: each call is recorded and printed.</summary>
	public class AndroidJavaObject
	{
		public static List<string[]> Calls = new List<string[]>();
		readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void CallStatic(string methodName, params object[] args)
		{
			var call = new[] { className, methodName }.Concat(args.Select(a => a == null ? "null" : a.ToString())).ToArray();
			Calls.Add(call);
			Engine.Out.WriteLine("[android] {0}.{1}({2})", className, methodName, string.Join(", ", call.Skip(2)));
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class RectOffset
	{
		public int left, right;
	}

	public sealed class HideInInspector : Attribute { }
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type, Type type2 = null) { }
	}
}
