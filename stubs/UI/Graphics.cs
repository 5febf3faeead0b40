// Stand-in for UnityEngine.UI's Graphic, Text and Image (the Unity engine is not available here).
// Nothing is rendered; Text measures itself with TextGenerator's fixed-advance font model.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
		public Font font;
		public int fontSize = 14;
		public FontStyle fontStyle = FontStyle.Normal;
		public float lineSpacing = 1f;
		public bool supportRichText = true;

		private TextGenerator layoutGenerator;

		public TextGenerator cachedTextGeneratorForLayout
		{
			get { return layoutGenerator ?? (layoutGenerator = new TextGenerator()); }
		}

		public TextGenerationSettings GetGenerationSettings(Vector2 extents)
		{
			return new TextGenerationSettings
			{
				font = font,
				fontSize = fontSize,
				lineSpacing = lineSpacing,
				richText = supportRichText,
				fontStyle = fontStyle,
				generationExtents = extents,
			};
		}

		// Unwrapped width of the text.
		public float preferredWidth
		{
			get { return cachedTextGeneratorForLayout.GetPreferredWidth(text, GetGenerationSettings(Vector2.zero)); }
		}

		// Height of the text wrapped to the width of its rect.
		public float preferredHeight
		{
			get
			{
				RectTransform rectTransform = GetComponent<RectTransform>();
				float width = rectTransform != null ? rectTransform.rect.width : 0f;
				return cachedTextGeneratorForLayout.GetPreferredHeight(text, GetGenerationSettings(new Vector2(width, 0f)));
			}
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}
}
