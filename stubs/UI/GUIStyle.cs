// Stand-in for UnityEngine's GUIStyle, GUIStyleState, GUIContent and GUISkin (the Unity engine is not
// available here). Text is measured with the plain fixed-advance font model of TextGenerator.
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	[Serializable]
	public class GUIStyle
	{
		// Size used when fontSize is 0 (the font's own size in Unity).
		internal const int DefaultFontSize = 13;

		public Font font;
		public int fontSize;
		public RectOffset overflow = new RectOffset();
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			font = other.font;
			fontSize = other.fontSize;
			overflow = new RectOffset(other.overflow.left, other.overflow.right, other.overflow.top, other.overflow.bottom);
			normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
		}

		// Size of the content's text on one line per '\n', without wrapping.
		public Vector2 CalcSize(GUIContent content)
		{
			int size = fontSize > 0 ? fontSize : DefaultFontSize;
			var lines = FixedAdvanceText.Lines(content.text, false, size, 0f);
			return new Vector2(FixedAdvanceText.Width(lines, size), lines.Count * size);
		}
	}

	[Serializable]
	public class GUIContent
	{
		public static GUIContent none = new GUIContent();

		public string text = string.Empty;
		public Texture image;
		public string tooltip = string.Empty;

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
	}

	public class GUISkin
	{
		public GUIStyle box = new GUIStyle();
		public GUIStyle label = new GUIStyle();
		public GUIStyle button = new GUIStyle();
	}
}
