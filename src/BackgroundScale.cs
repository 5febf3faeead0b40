/*
 * Keeps the camera's background (a child of the camera) covering the view as the camera zooms:
 * OrtographicSize calls PerformScale on every change of the orthographic size, and the scale the
 * object has in the scene is multiplied by the size's ratio to the size at Start.
 */
using UnityEngine;

public class BackgroundScale : Script
{
    Vector3 startScale;
    float startSize;

    void Start()
    {
        startScale = Transform.localScale;
        startSize = OrtographicSize.GetValue();
    }

    public void PerformScale()
    {
        Transform.localScale = startScale * (OrtographicSize.GetValue() / startSize);
    }
}
