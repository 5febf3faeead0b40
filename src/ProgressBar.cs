/*
 * Draws a textured progress bar with immediate-mode GUI. Its fill eases toward targetProgress, and
 * its rectangle is chosen by the current screen aspect.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    [HideInInspector]
    public float targetProgress;
    private float progress;
    public Texture2D loadFrame;
    public Texture2D loadBar;
    public float speed = 0.5f;
    public Rect progressbar4x3;
    public Rect progressbar16x10;

    private Rect internalProgressbar;

    private void Start()
    {
        // Overwrites any target set before Start, so callers must set it afterwards.
        targetProgress = 0;
        progress = 0;
        CalculateRects();
    }

    private void Update()
    {
        // Progress moves by at most speed per second, so at 0.5 a jump from 0 to 1 takes two
        // seconds.
        progress = Mathf.MoveTowards(progress, targetProgress, speed * Time.deltaTime);
    }

    private void OnGUI()
    {
        GUIScaleUtility.Update();
        if (GUIScaleUtility.ScreenChanged)
        {
            CalculateRects();
        }
        DrawProgress();
    }

    private void DrawProgress()
    {
        var barRect = internalProgressbar;
        barRect.width *= progress;
        // The width and the texture's u range both shrink by progress, so the bar is cropped
        // rather than squeezed; at 0.3 only the left 30% is drawn.
        GUI.DrawTextureWithTexCoords(barRect, loadBar, new Rect(0, 0, progress, 1));
        GUI.DrawTexture(internalProgressbar, loadFrame);
    }

    private void CalculateRects ()
    {
        // Aspects other than 4x3 and 16x10 leave the rectangle unchanged.
        switch (GUIScaleUtility.Aspect)
        {
            case SupportedAspect.A4x3:
                internalProgressbar = GUIScaleUtility.GetRectFromCenterPercentage(progressbar4x3);
                break;
            case SupportedAspect.A16x10:
                internalProgressbar = GUIScaleUtility.GetRectFromCenterPercentage(progressbar16x10);
                break;
        }
    }
}
