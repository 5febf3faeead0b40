/*
 * Shows a picture of the controller layout over a vignette; the menu is entered from the options
 * menu and returns to it. FadeIn shows the menu and raises alpha. Controller Back, Escape, or the
 * on-screen back button starts a fade-out, and the back button is not drawn on Android TV. Once
 * that fade ends, HandleStateChange hides this menu and fades the options menu in. The fade,
 * layout and scaling work as in the control scheme menu, and the main menu is used only for its
 * button sound.
 */
using System;
using UnityEngine;

public class ControllerMenu : MonoBehaviour
{
    public Texture2D controllerTexture;
    public Texture2D vignettingTexture;

    public GUIStyle titleTextStyle;
    public GUIStyle backStyle;

    public Rect backRectangle4x3;
    public Rect backRectangle16x10;
    public Rect controllerTexture4x3;
    public Rect controllerTexture16x10;
    public Rect vignettingTexture4x3;
    public Rect vignettingTexture16x10;

    private Rect internalBackRectangle;
    private Rect internalTitleRect;
    private Rect internalControllerTextureRect;
    private Rect internalVignettingTextureRect;

    private bool showMenu;
    private bool fading;
    private bool isFadeOut;
    private float alpha;
    public float fadeTime = 1.35f;
    private float fadeStart;
    private float fadeOrigin;

    private bool back;
    private ControllerHandler controllerHandler;

    /// <summary>
    /// Assigned in the inspector; this menu returns here, not to the main menu.
    /// </summary>
    public OptionsMenu optionsMenu;
    /// <summary>
    /// Found in Start as the first enabled MainMenuGUI on this GameObject, and used only for the
    /// button sound.
    /// </summary>
    private MainMenuGUI mainMenu;

    private void Start()
    {
        controllerHandler = ControllerHandler.Instance;
        foreach (MainMenuGUI menu in GetComponents<MainMenuGUI>())
        {
            if (menu.enabled)
            {
                mainMenu = menu;
                break;
            }
        }
    }

    private void Update()
    {
        // Polled every frame, even while the menu is hidden; GoBack's showMenu check ignores input
        // then.
        if (controllerHandler.Back || Input.GetKeyDown(KeyCode.Escape))
        {
            GoBack();
        }
    }

    private void OnGUI()
    {
        if (showMenu)
        {
            // Fade first, then layout, then drawing, so this frame uses the current alpha and
            // rectangles.
            HandleFade();
            CalculateRects();
            GUI.color = GUI.color.ReplaceA(alpha);
            GUI.DrawTexture(internalVignettingTextureRect, vignettingTexture);
            GUI.Label(internalTitleRect, LocalizationManager.GetStringResource("MenuShowControls"), titleTextStyle);
            GUI.DrawTexture(internalControllerTextureRect, controllerTexture);
            // In the frame the fade-out ends, this hides the menu. The back button below is still
            // drawn once, but GoBack's guard leaves it inert.
            HandleStateChange();
            // With no back button on Android TV, Back and Escape in Update remain the only way
            // out.
            if (!GlobalVariables.isAndroidTV)
                BackButton();
        }
    }

    private void CalculateRects()
    {
        GUIScaleUtility.Update();
        switch (GUIScaleUtility.Aspect)
        {
            case SupportedAspect.A4x3:
                internalBackRectangle = GUIScaleUtility.GetRectFromCenterPercentage(backRectangle4x3);
                internalControllerTextureRect = GUIScaleUtility.GetRectFromCenterPercentage(controllerTexture4x3);
                internalVignettingTextureRect = GUIScaleUtility.GetRectFromCenterPercentage(vignettingTexture4x3);
                break;
            case SupportedAspect.A16x10:
                internalBackRectangle = GUIScaleUtility.GetRectFromCenterPercentage(backRectangle16x10);
                internalControllerTextureRect = GUIScaleUtility.GetRectFromCenterPercentage(controllerTexture16x10);
                internalVignettingTextureRect = GUIScaleUtility.GetRectFromCenterPercentage(vignettingTexture16x10);
                break;
        }
        internalTitleRect = GUIScaleUtility.GetRectFromCenterPercentage(new Rect(49.8f, 10, 10, 10));
    }

    private void BackButton()
    {
        GUI.SetNextControlName("BackCrtl");
        bool clicked = Input.GetMouseButton(0) && internalBackRectangle.Contains(GUIScaleUtility.GetMousePosition());
        Rect rect = !fading && clicked ? Scale(internalBackRectangle, 1.1f) : internalBackRectangle;
        // Controller Back is handled in Update, so this branch reacts only to clicks.
        if (GUI.Button(rect, string.Empty, backStyle))
        {
            if (!isFadeOut && showMenu)
            {
                GoBack();
            }
        }
    }

    private void GoBack()
    {
        if (!isFadeOut && showMenu)
        {
            mainMenu.ButtonSound();
            back = true;
            FadeOut();
        }
    }

    private void HandleStateChange()
    {
        // Proceeds only after the fade-out of a requested exit has fully finished.
        if (fading || !back)
        {
            return;
        }
        showMenu = false;
        if (back)
        {
            back = false;
            optionsMenu.FadeIn();
        }
    }

    private Rect Scale(Rect rect, float scale)
    {
        float x = (rect.width * scale - rect.width) * 0.5f;
        float y = (rect.height * scale - rect.height) * 0.5f;
        // Grows the rectangle about its centre. At scale 1.1, a width of 100 becomes 110 and xMin
        // moves left by 5.
        return new Rect(rect.xMin - x, rect.yMin - y, rect.width * scale, rect.height * scale);
    }

    public void FadeIn()
    {
        showMenu = true;
        // Alpha starts at 0 and rises to 1. Clearing focus drops whatever the options menu had
        // focused.
        Fade(0f);
        GUI.FocusControl(string.Empty);
    }

    public void FadeOut()
    {
        Fade(1f);
        isFadeOut = true;
    }

    private void Fade(float origin)
    {
        fading = true;
        fadeStart = Time.time;
        fadeOrigin = origin;
    }

    private void HandleFade()
    {
        if (!fading)
        {
            return;
        }
        float value = Mathf.Clamp01((Time.time - fadeStart) / this.fadeTime);
        // alpha = |origin − progress|: a fade-in from 0 rises to 1, and a fade-out from 1 falls to
        // 0.
        this.alpha = Mathf.Abs(this.fadeOrigin - value);
        // Clearing isFadeOut at the end lets GoBack act again the next time the menu is shown.
        if (value >= 1f)
        {
            this.fading = false;
            this.isFadeOut = false;
        }
    }
}
