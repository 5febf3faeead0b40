/*
 * Displays one subtitle line in a Text component and picks a font size that fits its rectangle.
 * Setting Text measures the line at size 100 to get font units per pixel of width and height. When
 * the rectangle has a size, it then computes a size range and searches it. Update checks the
 * rectangle every frame and recomputes the size when it changes. The text is enabled only while
 * the rectangle has positive width and height and a line is set.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(Text))]
[RequireComponent(typeof(RectTransform))]
public class SubtitleRenderer : MonoBehaviour {
    
    /// <summary>
    /// Font heights are fractions of the screen height, so the default maximum of 1 allows up to
    /// the full screen.
    /// </summary>
    public float maximumFontHeight = 1;
    public float minimumFontHeight;

    private RectTransform cachedRectTransform;
    private Text cachedText;

    private float lastWidth;
    private float lastHeight;

    private float fontUnitPerWidth;
    private float fontUnitPerHeight;

    private string text;
    

	// Use this for initialization
	void Awake () {
        cachedRectTransform = GetComponent<RectTransform>();
        cachedText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
        PerformUpdate();
	}

    public string Text
    {
        get
        {
            return text;
        }
        set
        {
            if (text != value)
            {
                if (string.IsNullOrEmpty(value) == false)
                {
                    text = value;
                    SetFontScale();
                    cachedText.text = value;
                }
                else
                {
                    // Null or empty clears the line. The old string stays in the Text component
                    // while it is disabled below.
                    text = null;
                }

                bool shouldBeEnabled = ShouldBeEnabled();
                if (cachedText.enabled || shouldBeEnabled)
                {
                    if (shouldBeEnabled)
                    {
                        // Refreshes the cached size first, so the font size is based on the
                        // current rectangle.
                        UpdateSizeChanged();
                        SetFontSize();

                    }
                    cachedText.enabled = shouldBeEnabled;
                }
            }
        }
    }

    private bool ShouldBeEnabled()
    {
        // Width and height start at 0, so nothing shows until Update or the Text setter has
        // measured a size.
        return lastWidth > 0 && lastHeight > 0 && text != null;
    }
    public bool IsActive
    {
        get {return cachedText.enabled;}
    }

    private void PerformUpdate()
    {
        if (UpdateSizeChanged())
        {
            bool shouldBeEnabled = ShouldBeEnabled();
            if (cachedText.enabled || shouldBeEnabled)
            {
                if (shouldBeEnabled)
                {
                    SetFontSize();

                }
                cachedText.enabled = shouldBeEnabled;
            }
        }
    }

    private bool UpdateSizeChanged()
    {
        Rect rect = cachedRectTransform.rect;
        if (rect.width != lastWidth || rect.height != lastHeight)
        {
            lastWidth = rect.width;
            lastHeight = rect.height;

            return true;
        }

        return false;
    }

    public void ClearSubtitle()
    {
        text = null;
        cachedText.enabled = false;
    }

    private void SetFontScale()
    {
        TextGenerationSettings generationSettings = GetGenerationSettings(cachedText, 100, Vector2.zero);

        fontUnitPerWidth = 100 / cachedText.cachedTextGeneratorForLayout.GetPreferredWidth(text, generationSettings);
        fontUnitPerHeight = 100 / cachedText.cachedTextGeneratorForLayout.GetPreferredHeight(text, generationSettings);
    }

    private void SetFontSize()
    {
        int height = Screen.height;
        
        // The lower bound is the larger of the minimum screen-height size and the size that fills
        // the width. The upper bound is the smaller of the maximum screen-height size and the size
        // that fills the height.
        int minimumFontSize =Mathf.FloorToInt(Mathf.Max(fontUnitPerHeight * minimumFontHeight * height, fontUnitPerWidth * lastWidth));
        int maximumFontSize = Mathf.CeilToInt(Mathf.Min(fontUnitPerHeight * maximumFontHeight * height, fontUnitPerHeight * lastHeight));

        int fontSize = FindFontSize(text, minimumFontSize, maximumFontSize);

        cachedText.fontSize = fontSize;
    }

    private int FindFontSize(string text, int minFontSize, int maxFontSize)
    {
        Rect rect = cachedRectTransform.rect;
        Vector2 extents = new Vector2(rect.width, rect.height);

        if (maxFontSize <= minFontSize)
        {
            return minFontSize;
        }
        
        // Makes the upper bound exclusive for the search below.
        maxFontSize++;
        int fontSize = minFontSize;
        int lineCount;

        // The line count at the minimum size is the baseline. A larger size is kept only if it
        // fits and needs no more lines than the best size so far.
        GetLineCount(text, fontSize, extents, out lineCount);
        
        int acceptableFontSize = fontSize;
        int desiredLineCount = lineCount;

        // Binary search for the largest font size within the extents, that results in the same number of lines as with minimum font size
        while (maxFontSize > minFontSize)
        {
            fontSize = (minFontSize + maxFontSize) / 2;
            bool fits = GetLineCount(text, fontSize, extents, out lineCount);

            // Example: min 10 and max 20, which becomes 21, try 15 first. If 15 fits on no more
            // lines, it is kept and 16 to 20 are searched; otherwise 10 to 14 are searched.
            if (fits && (lineCount < desiredLineCount || (fontSize > acceptableFontSize && lineCount == desiredLineCount)))
            {
                acceptableFontSize = fontSize;
                desiredLineCount = lineCount;
                minFontSize = fontSize + 1;
            }
            else
            {
                maxFontSize = fontSize;
            }

        }

        return acceptableFontSize;
    }

    private bool GetLineCount(string text, int fontSize, Vector2 extents, out int lineCount)
    {
        TextGenerationSettings generationSettings = GetGenerationSettings(cachedText, fontSize, extents);
        float height = cachedText.cachedTextGeneratorForLayout.GetPreferredHeight(text, generationSettings);

        if (height <= extents.y)
        {
            // The height of an empty string is taken as one line, so the ratio rounds to the
            // number of lines.
            float lineHeight = cachedText.cachedTextGeneratorForLayout.GetPreferredHeight(string.Empty, generationSettings);
            lineCount = Mathf.RoundToInt(height/lineHeight);
            return true;
        }
        else
        {
            lineCount = 0;
            return false;
        }
    }

    private int SafeFloorToInt(float value)
    {
        if (float.IsPositiveInfinity(value))
        {
            return int.MaxValue;
        }
        if (float.IsNegativeInfinity(value))
        {
            return int.MinValue;
        }

        return Mathf.FloorToInt(value);
    }

    private static TextGenerationSettings GetGenerationSettings(Text text, int fontSize, Vector2 extents)
    {
        // Vertical overflow lets the generator report the full text height, which GetLineCount
        // compares with the rectangle.
        var settings = new TextGenerationSettings
        {
            generationExtents = extents,
            font = text.font,
            richText = text.supportRichText,
            fontSize = fontSize,
            lineSpacing = text.lineSpacing,
            fontStyle = text.fontStyle,
            verticalOverflow = VerticalWrapMode.Overflow
        };

        return settings;
    }
}
