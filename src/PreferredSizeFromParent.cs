/*
 * Sets a LayoutElement's preferred width or height to the share of the parent's size that the
 * listed neighbors leave over. Each frame, SizeChanged compares the parent's size on the chosen
 * axis and the summed preferred sizes of the neighbors with their cached values. SetPreferredSize
 * writes a new value only when either has changed.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(LayoutElement))]
public class PreferredSizeFromParent : MonoBehaviour
{
    public enum Axis {
        Width,
        Height
    }

    public float parentScale;
    public float scale;
    public Axis axis;
    public RectTransform[] neighbors;

    private LayoutElement cachedLayoutElement;
    private RectTransform cachedParent;

    private float neighborSize;
    private float parentSize;

    private void Awake ()
    {
        cachedLayoutElement = GetComponent<LayoutElement>();
        // The parent is cached once in Awake, so a later reparenting is not followed.
        cachedParent = GetComponent<Transform>().parent.GetComponent<RectTransform>();
    }

    private void Start ()
    {
        UpdatePreferredSize();
    }

    private void Update()
    {
        UpdatePreferredSize();
    }

    private void UpdatePreferredSize ()
    {
        if (SizeChanged())
        {
            SetPreferredSize();
        }
    }

    private bool SizeChanged ()
    {

        bool dirty = false;

        float neighborSize = ComputeNeighborSize ();

        if (neighborSize != this.neighborSize)
        {
            this.neighborSize = neighborSize;
            dirty = true;
        }

        float parentSize = GetParentSize ();
        if (this.parentSize != parentSize)
        {
            this.parentSize = parentSize;
            dirty = true;
        }

        return dirty;

    }

    private float ComputeNeighborSize ()
    {
        // With no neighbors the sum is 0, and the whole scaled parent size is used.
        float size = 0f;
        for (int i = 0; i < neighbors.Length; i++)
        {
            size += GetSize (neighbors[i]);
        }
        return size;
    }

    private float GetSize(RectTransform element)
    {
        // Casting the axis gives 0 for width and 1 for height, the horizontal and vertical indices
        // LayoutUtility expects.
        return LayoutUtility.GetPreferredSize (element, (int)axis);
    }

    private float GetParentSize()
    {
        switch (axis)
        {
            case Axis.Width:
                return cachedParent.rect.width;
            case Axis.Height:
                return cachedParent.rect.height;
            default:
                return 0;
        }
    }

    public void SetPreferredSize ()
    {
        if (cachedLayoutElement == null)
        {
            Debug.LogWarning("Missing Layout Element");
            return;
        }

        if (cachedParent == null)
        {
            Debug.LogWarning("Missing Parent Recttransform");
            return;
        }

        switch (axis)
        {
            case Axis.Width:
                // With a parent of 800, parentScale 1, neighbors of 200 and 100 and scale 0.5, the
                // result is (800 - 300) * 0.5 = 250; neighbors larger than the scaled parent clamp
                // the result to 0.
                cachedLayoutElement.preferredWidth = Mathf.Clamp ((cachedParent.rect.width * parentScale - neighborSize) * scale, 0, float.MaxValue);
                break;
            case Axis.Height:
                cachedLayoutElement.preferredHeight = Mathf.Clamp ((cachedParent.rect.height * parentScale - neighborSize) * scale, 0, float.MaxValue);
                break;
        }
    }
}
