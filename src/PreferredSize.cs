/*
 * Ties a LayoutElement's preferred width to the rect's height, or its preferred height to the
 * width, scaled by factor. Update polls every frame, but a value is written only when the measured
 * dimension differs from lastSize.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(LayoutElement), typeof(RectTransform))]
public class PreferredSize : MonoBehaviour
{
    public enum PreferredSizeMode {
        WidthFromHeight,
        HeightFromWidth
    }

    public PreferredSizeMode mode;
    public float factor = 1f;

    private LayoutElement cachedElement;
    private RectTransform cachedTransform;

    private float lastSize;

    private void Start ()
    {
        cachedElement = GetComponent<LayoutElement>();
        cachedTransform = GetComponent<RectTransform>();

        UpdatePreferredSize();
    }

    private void Update()
    {
        UpdatePreferredSize();
    }

    private void UpdatePreferredSize()
    {
        if (SizeChanged())
        {
            SetPreferredSize();
        }
    }

    private bool SizeChanged ()
    {
        float value;

        switch (mode)
        {
            case PreferredSizeMode.WidthFromHeight:
                value = cachedTransform.rect.height;
                break;
            case PreferredSizeMode.HeightFromWidth:
                value = cachedTransform.rect.width;
                break;
            default:
                return false;
        }

        // lastSize starts at 0, so a rect that measures 0 never triggers a write.
        if (value != lastSize)
        {
            lastSize = value;
            return true;
        }

        return false;
    }

    public void SetPreferredSize ()
    {
        // The method is public and may be called before Start has cached the components; in that
        // case it only logs.
        if (cachedElement == null)
        {
            Debug.LogWarning("Missing Layout Element");
            return;
        }

        if (cachedTransform == null)
        {
            Debug.LogWarning("Missing Rect Transform");
            return;
        }

        switch (mode)
        {
            case PreferredSizeMode.WidthFromHeight:
                // With a height of 100 and a factor of 1.5, preferredWidth becomes 150.
                cachedElement.preferredWidth = lastSize * factor;
                break;
            case PreferredSizeMode.HeightFromWidth:
                cachedElement.preferredHeight = lastSize * factor;
                break;
        }
    }
}
