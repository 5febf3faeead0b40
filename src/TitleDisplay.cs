/*
 * Draws the title texture with its GUI style at titleRect, which is given in screen percentages,
 * whenever showTitle is set. The rect is recomputed on every GUI pass, so screen resizes apply at
 * once.
 */
using UnityEngine;

public class TitleDisplay : MonoBehaviour
{
    public bool showTitle = true;
    public Texture2D title = null;
    public GUIStyle style = null;
    public Rect titleRect = new Rect(0.0f, 0.0f, 100.0f, 30.0f);

    Rect internalTitleRect;


    void Awake()
    {
        internalTitleRect= GUIScaleUtility.GetRectFromPercentage(titleRect);
    }

    void OnGUI()
    {
        if(!showTitle)
        {
            return;
        }
        GUIScaleUtility.Update();

        DrawTitle();
    }

    void DrawTitle()
    {
        internalTitleRect = GUIScaleUtility.GetRectFromPercentage(titleRect);
        GUI.Label(internalTitleRect, title, style);
    }
}
