/*
 * Wraps the main camera's orthographic size so that every real change also makes the child
 * BackgroundScale rescale. The static SetValue and GetValue reach the component on Camera.main
 * through a lazily cached instance. GetValue falls back to the camera itself when no such
 * component exists, while SetValue needs the component to be present.
 */
using UnityEngine;

public class OrtographicSize : Script
{
    static OrtographicSize instance = null;

    BackgroundScale backgroundScale;

    public float Value
    {
        get
        {
            return Camera.orthographicSize;
        }
        set
        {
            // Equal values are skipped, so BackgroundScale rescales only when the size actually
            // changes.
            if (Camera.orthographicSize != value)
            {
                UpdateValue(value);
            }
        }
    }

    void Start()
    {
        backgroundScale = GetComponentInChildren<BackgroundScale>();
    }

    void UpdateValue(float value)
    {
        Camera.orthographicSize = value;
        backgroundScale.PerformScale();
    }

    static OrtographicSize GetInstance()
    {
        if (instance == null)
        {
            instance = Camera.main.GetComponent<OrtographicSize>();
        }
        return instance;
    }

    public static void SetValue(float value)
    {
        GetInstance().Value = value;
    }

    public static float GetValue()
    {
        OrtographicSize orthographic = GetInstance();
        return orthographic != null ? orthographic.Value : Camera.main.orthographicSize;
    }
}
