// Stand-in for the Unity engine's immediate-mode GUI. Nothing is rendered: each draw is recorded
// (text, texture name, rect after GUI.matrix and groups, colour alpha, target) in Engine.Draws.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum EventType { Repaint = 7 }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class Event
	{
		public EventType type = EventType.Repaint;
		/// <summary>
		/// Always a Repaint event; in Unity, Event.current changes with each GUI event and is null
		/// outside OnGUI.
		/// </summary>
		public static Event current = new Event();
	}

	public class GUIContent
	{
		public string text;
		public GUIContent() { text = string.Empty; }
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	/// <summary>Sizes come from the text length and the font size.</summary>
	public class GUIStyle
	{
		public int fontSize;
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState();
		float size { get { return fontSize > 0 ? fontSize : 12; } }
		public Vector2 CalcSize(GUIContent content) { return new Vector2((content.text ?? "").Length * size * 0.6f, size * 1.25f); }
		public float CalcHeight(GUIContent content, float width)
		{
			return System.Math.Max(1f, Mathf.Ceil(CalcSize(content).x / width)) * size * 1.25f;
		}
	}

	public class GUISkin : Object { }

	public static class GL
	{
		public static void InvalidateState() { }
		/// <summary>
		/// Both flags are ignored and nothing is cleared; only a full-screen draw is recorded.
		/// </summary>
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
		{
			GUI.Record("Clear", null, null, new Rect(0, 0, Screen.width, Screen.height), backgroundColor.a, false);
		}
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		static Stack<Vector2> groups = new Stack<Vector2>();

		internal static Rect Record(string kind, string text, Texture texture, Rect r, float alpha, bool transform = true)
		{
			if (transform)
			{
				Vector2 g = groups.Aggregate(Vector2.zero, (a, b) => a + b);
				Vector3 p1 = matrix.MultiplyPoint3x4(new Vector3(r.x + g.x, r.y + g.y, 0));
				Vector3 p2 = matrix.MultiplyPoint3x4(new Vector3(r.x + g.x + r.width, r.y + g.y + r.height, 0));
				r = new Rect(p1.x, p1.y, p2.x - p1.x, p2.y - p1.y);
			}
			var rt = RenderTexture.active;
			Engine.Draws.Add(new Engine.Draw
			{
				kind = kind, text = text, rect = r, alpha = alpha,
				texture = texture == null ? null : texture.name,
				target = rt == null ? "screen" : "texture " + rt.width + "x" + rt.height,
			});
			return r;
		}

		public static void DrawTexture(Rect position, Texture image) { Record("Texture", null, image, position, color.a); }
		/// <summary>
		/// scaleMode and alphaBlend are ignored, so the rect is recorded as given, without the
		/// fitting Unity applies for ScaleToFit or ScaleAndCrop.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }
		public static void Label(Rect position, string text) { Record("Label", text, null, position, color.a); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Label(position, content.text); }
		public static void Box(Rect position, string text) { Record("Box", text, null, position, color.a); }
		public static bool Button(Rect position, string text) { return Button(position, text, null); }

		/// <summary>True when this frame's click falls inside; the click is used up.</summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Rect r = Record("Button", text, null, position, color.a);
			if (Engine.click == null || !r.Contains(Engine.click.Value)) return false;
			Engine.click = null;
			return true;
		}

		public static void BeginGroup(Rect position) { groups.Push(new Vector2(position.x, position.y)); }
		public static void EndGroup() { groups.Pop(); }
	}
}
