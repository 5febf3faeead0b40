// Stand-in for UnityEngine's immediate-mode GUI class GUI (the Unity engine is not available here).
// Nothing is rendered: what each OnGUI pass draws is recorded, so a host can read the screen.
using System.Collections.Generic;

namespace UnityEngine
{
	// One thing GUI drew. Rect is in screen pixels, y down (GUI.matrix applied); Name is the control
	// name given by GUI.SetNextControlName, if any.
	public class GUIDrawn
	{
		public string Kind;
		public Rect Rect;
		public string Text;
		public Texture Texture;
		public Color Color;
		public string Name;

		public override string ToString() { return Kind + " " + Rect + " \"" + Text + "\""; }
	}

	public static class GUI
	{
		private static List<GUIDrawn> currentFrame = new List<GUIDrawn>();
		private static List<GUIDrawn> lastFrame = new List<GUIDrawn>();
		private static GUISkin defaultSkin;
		private static string nextControlName;

		static GUI()
		{
			Host.GUIBegin += Begin;
			Host.GUIEnd += End;
			Host.Resetting += Reset;
		}

		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static GUISkin skin
		{
			get { return defaultSkin ?? (defaultSkin = new GUISkin()); }
			set { defaultSkin = value; }
		}

		// For the host: what was drawn so far in this frame's GUI pass, and in the whole last one.
		public static IList<GUIDrawn> LastFrame { get { return lastFrame; } }
		// For the host: the control that GUI.FocusControl gave keyboard focus ("" for none).
		public static string FocusedControl { get; private set; } = string.Empty;

		// A GUI pass starts with a fresh list and the GUI state at its defaults, as each OnGUI does.
		private static void Begin()
		{
			currentFrame = new List<GUIDrawn>();
			color = Color.white;
			matrix = Matrix4x4.identity;
			nextControlName = null;
		}

		private static void End() { lastFrame = currentFrame; }

		private static void Reset()
		{
			currentFrame = new List<GUIDrawn>();
			lastFrame = new List<GUIDrawn>();
			defaultSkin = null;
			FocusedControl = string.Empty;
			Begin();
		}

		// Texture: the content's image, else the style's background (what would show).
		public static void Label(Rect position, string text) { Label(position, text, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, style.normal.background); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Record("Label", position, null, image); }

		public static void Box(Rect position, GUIContent content) { Record("Box", position, content.text, content.image ?? skin.box.normal.background); }

		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, null, image); }

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
		{
			Record("Texture", position, null, image);
		}

		public static bool Button(Rect position, string text, GUIStyle style) { return DoButton(position, text, style.normal.background); }
		public static bool Button(Rect position, GUIContent content) { return DoButton(position, content.text, content.image ?? skin.button.normal.background); }

		// True when mouse button 0 was released this frame over the button (mouse position taken into
		// GUI space: y down, through the inverse of GUI.matrix).
		private static bool DoButton(Rect position, string text, Texture image)
		{
			Record("Button", position, text, image);
			if (!Input.GetMouseButtonUp(0))
			{
				return false;
			}
			Vector3 mouse = Input.mousePosition;
			Vector3 guiPoint = matrix.inverse.MultiplyPoint3x4(new Vector3(mouse.x, Screen.height - mouse.y, 0f));
			return position.Contains(new Vector2(guiPoint.x, guiPoint.y));
		}

		public static void SetNextControlName(string name) { nextControlName = name; }

		public static void FocusControl(string name) { FocusedControl = name ?? string.Empty; }

		private static void Record(string kind, Rect position, string text, Texture image)
		{
			Vector3 min = matrix.MultiplyPoint3x4(new Vector3(position.xMin, position.yMin, 0f));
			Vector3 max = matrix.MultiplyPoint3x4(new Vector3(position.xMax, position.yMax, 0f));
			currentFrame.Add(new GUIDrawn
			{
				Kind = kind,
				Rect = new Rect(Mathf.Min(min.x, max.x), Mathf.Min(min.y, max.y), Mathf.Abs(max.x - min.x), Mathf.Abs(max.y - min.y)),
				Text = text,
				Texture = image,
				Color = color,
				Name = nextControlName,
			});
			nextControlName = null;
		}
	}
}
