/*
 * Every frame, sizes this object to cover the camera view times scale: the height is twice the
 * orthographic size and the width follows the screen aspect.
 */
using UnityEngine;

public class VignettingScale : Script
{

    public float scale = 1.1f;


    void Update()
    {
        PerformScale();
    }

    void PerformScale()
    {
        float aspect = Screen.width/(float)Screen.height;

        float height = OrtographicSize.GetValue() * 2f * scale;

        float width = aspect * height;

        Transform.localScale = new Vector3(width, height, 1f);
    }


}
