// Stand-in for UnityEngine's TextGenerator, TextGenerationSettings, FontStyle, HorizontalWrapMode and
// VerticalWrapMode (the Unity engine is not available here). Fonts are a plain fixed-advance model:
// every character is half the font size wide and a line is fontSize * lineSpacing high.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public enum HorizontalWrapMode { Wrap, Overflow }

	public enum VerticalWrapMode { Truncate, Overflow }

	public struct TextGenerationSettings
	{
		public Font font;
		public int fontSize;
		public float lineSpacing;
		public bool richText;
		public FontStyle fontStyle;
		public Vector2 generationExtents;
		public HorizontalWrapMode horizontalOverflow;
		public VerticalWrapMode verticalOverflow;
	}

	public class TextGenerator
	{
		// Width of the longest line, never wrapped.
		public float GetPreferredWidth(string str, TextGenerationSettings settings)
		{
			return FixedAdvanceText.Width(FixedAdvanceText.Lines(str, settings.richText, settings.fontSize, 0f), settings.fontSize);
		}

		// Height of the lines, wrapped at generationExtents.x when wrapping and a width are given; an empty
		// string is one line high.
		public float GetPreferredHeight(string str, TextGenerationSettings settings)
		{
			float width = settings.horizontalOverflow == HorizontalWrapMode.Wrap ? settings.generationExtents.x : 0f;
			return FixedAdvanceText.Lines(str, settings.richText, settings.fontSize, width).Count * settings.fontSize * settings.lineSpacing;
		}
	}

	internal static class FixedAdvanceText
	{
		private static readonly Regex RichTextTag = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");

		public static float Advance(int fontSize) { return fontSize * 0.5f; }

		public static float Width(List<string> lines, int fontSize)
		{
			int longest = 0;
			foreach (string line in lines)
			{
				longest = Math.Max(longest, line.Length);
			}
			return longest * Advance(fontSize);
		}

		// Splits at '\n' and, when width > 0, word-wraps to that width (a word longer than a line stays whole).
		public static List<string> Lines(string text, bool richText, int fontSize, float width)
		{
			text = text ?? string.Empty;
			if (richText)
			{
				text = RichTextTag.Replace(text, string.Empty);
			}
			var lines = new List<string>();
			int perLine = width > 0f && fontSize > 0 ? Math.Max(1, (int)Math.Floor(width / Advance(fontSize) + 1e-4)) : int.MaxValue;
			foreach (string paragraph in text.Split('\n'))
			{
				string line = null;
				foreach (string word in paragraph.Split(' '))
				{
					if (line == null)
					{
						line = word;
					}
					else if (line.Length + 1 + word.Length <= perLine)
					{
						line += " " + word;
					}
					else
					{
						lines.Add(line);
						line = word;
					}
				}
				lines.Add(line);
			}
			return lines;
		}
	}
}
