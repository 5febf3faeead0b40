/*
 * Gives the Text under this object the largest font size at which every one of allowedTexts fits
 * this object's rect, so all option values are drawn at one size. The texts are measured at size
 * 100 and the size scaled down; it is worked out again when the rect or the texts change.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontSizeFromRectSize : MonoBehaviour
{
    private const int MEASURE_SIZE = 100;

    public string[] allowedTexts;

    private Text text;
    private RectTransform rectTransform;
    private float lastWidth;
    private float lastHeight;
    private string[] lastTexts;

    private void Awake()
    {
        text = GetComponentInChildren<Text>();
        rectTransform = GetComponent<RectTransform>();
    }

    private void Update()
    {
        Rect rect = rectTransform.rect;
        if (allowedTexts == null || (allowedTexts == lastTexts && rect.width == lastWidth && rect.height == lastHeight))
        {
            return;
        }
        lastTexts = allowedTexts;
        lastWidth = rect.width;
        lastHeight = rect.height;

        var settings = new TextGenerationSettings
        {
            generationExtents = Vector2.zero,
            font = text.font,
            richText = text.supportRichText,
            fontSize = MEASURE_SIZE,
            lineSpacing = text.lineSpacing,
            fontStyle = text.fontStyle,
            verticalOverflow = VerticalWrapMode.Overflow
        };
        TextGenerator generator = text.cachedTextGeneratorForLayout;
        float scale = float.MaxValue;
        foreach (string allowed in allowedTexts)
        {
            scale = Mathf.Min(scale, Mathf.Min(rect.width / generator.GetPreferredWidth(allowed, settings), rect.height / generator.GetPreferredHeight(allowed, settings)));
        }
        text.fontSize = Mathf.FloorToInt(scale * MEASURE_SIZE);
    }
}
