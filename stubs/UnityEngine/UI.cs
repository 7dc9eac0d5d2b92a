// Stand-in for the Unity engine's UI components (Graphic, Text, Image, Selectable, Button, ScrollRect, Shadow,
// Outline) and GUIStyle: plain state holders; nothing is drawn.
namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize { get; set; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		string content = "";

		public string text
		{
			get { return content; }
			set { content = value ?? ""; }
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}

	public class Selectable : Behaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		// The Image on the same object, added if it has none.
		public Image image
		{
			get {
				Image i = GetComponent<Image>();
				if (i == null)
					i = gameObject.AddComponent<Image>();
				return i;
			}
		}
	}

	public class ScrollRect : Behaviour
	{
	}

	public class Shadow : Behaviour
	{
		public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
	}

	public class Outline : Shadow
	{
	}
}
