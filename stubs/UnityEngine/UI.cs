// Stand-in for Unity's UI components (UnityEngine.UI): state only, nothing is laid out or drawn.
namespace UnityEngine.UI
{
	/// <summary>A tap calls the method its scene wired (Engine.Tap), with the wired argument.</summary>
	public class Button : Behaviour
	{
		public Component target;
		public string method;
		public object argument;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class HorizontalLayoutGroup : Behaviour
	{
		public RectOffset padding = new RectOffset();
		public float spacing;
	}

	public class LayoutElement : Behaviour
	{
		public float preferredWidth;
	}
}
