/*
 * Sets a RectTransform's uniform local scale to the product of two factors. Each factor has its
 * own setter, which leaves the other one alone. For example, ScaleA 2 and ScaleB 0.5 give a scale
 * of 1 on all three axes.
 */
using UnityEngine;

public class RectTransformScale : MonoBehaviour {
    private RectTransform cachedRectTransform;

    private float scaleA;
    private float scaleB;
    
    void Awake()
    {
        this.scaleA = 1;
        // scaleB starts at 0, so this calls Scale before the transform is cached. Scale then skips
        // the write.
        this.ScaleB = 1;
        this.cachedRectTransform = GetComponent<RectTransform>();
    }

    public float ScaleA
    {
        get { return this.scaleA; }
        set
        {
            if (this.scaleA != value)
            {
                this.scaleA = value;
                this.Scale();
            }
        }
    }


    public float ScaleB
    {
        get { return this.scaleB; }
        set
        {
            if (this.scaleB != value)
            {
                this.scaleB = value;
                this.Scale();
            }
        }
    }

    private void Scale()
    {
        if (this.cachedRectTransform != null)
        {
            float scale = this.scaleA * this.scaleB;
            this.cachedRectTransform.localScale = new Vector3(scale, scale, scale);
        }
    }
}
