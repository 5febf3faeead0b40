/*
 * Draws a rotate button while the player holds a picked-up item and latches ButtonPushed when it
 * is clicked. Update tracks each frame whether the mouse is over the button rect, which OnGUI
 * rebuilds whenever GUIScaleUtility reports a screen change. Nothing here resets ButtonPushed, so
 * it stays true until another script clears it through the setter.
 */
using UnityEngine;

public class RotateButton : Script
{
    public Texture rotationTexture = null;

    Rect rotationRect;
    bool buttonPushed;
    bool mouseOverButton;


    public bool ButtonPushed
    {
        get
        {
            return buttonPushed;
        }
        set
        {
            buttonPushed = value;
        }
    }

    public bool MouseOverButton
    {
        get
        {
            return mouseOverButton;
        }
        set
        {
            mouseOverButton = value;
        }
    }

    void Start()
    {
        // The rect is given in screen percentages through GUIScaleUtility and is rebuilt in OnGUI
        // after screen changes.
        rotationRect = GUIScaleUtility.GetRectFromPercentage(5, 80, 8, 15);
        buttonPushed = false;
    }

    void Update()
    {
        // This runs every frame whether or not the button is drawn, so it can be true while no
        // item is held.
        mouseOverButton = (rotationRect.Contains(GUIScaleUtility.GetMousePosition()));
    }

    void OnGUI()
    {
        GUIScaleUtility.Update();
        if (GUIScaleUtility.ScreenChanged)
        {
            rotationRect = GUIScaleUtility.GetRectFromPercentage(5, 80, 8, 15);
        }        

        if (PlayerStateUtility.IsPickedUp(PlayerState.CurrentInteractingState))
        {
            if (GUI.Button(rotationRect, new GUIContent(rotationTexture, "RotateButton")))
            {
                buttonPushed = true;
            }
        }
    }
}
