/*
 * Shows a full-screen choice between touch control and an on-screen virtual controller, fades it
 * in and out, and hands control to another menu afterwards. After another component calls FadeIn,
 * OnGUI does four things each frame: it advances the fade, lays out rectangles for the current
 * aspect, draws labels and buttons, and checks whether a finished fade-out should hand over.
 * Update moves a controller highlight between the two choices with the horizontal stick, and
 * Interact picks the highlighted choice just as a click does. Picking a scheme saves it to the
 * configuration and leads to the world select menu, while Back leads to the main menu.
 */
using System;
using UnityEngine;

public class ControlSchemeMenu : MonoBehaviour
{
    /// <summary>
    /// The choice the game controller has highlighted. It is None until the stick or Interact first
    /// sets it, and mouse input never changes it.
    /// </summary>
    private enum ActivatedButton
    {
        None,
        Touch,
        VirtualController,
    };

    public Texture2D vignettingTexture;

    public GUIStyle titleTextStyle;
    public GUIStyle backStyle;
    public GUIStyle indexFingerStyle;
    public GUIStyle onscreenControllerStyle;
    public GUIStyle descriptionStyle;
    public GUIStyle orStyle;

    /// <summary>
    /// Working copies of the two button styles. Their overflow is rewritten every frame, so the
    /// inspector styles stay as the unscaled reference.
    /// </summary>
    private GUIStyle currentIndexFingerStyle;
    private GUIStyle currentOnscreenControllerStyle;

    public Rect backRectangle4x3;
    public Rect backRectangle16x10;
    public Rect indexFingerRectangle4x3;
    public Rect indexFingerRectangle16x10;
    public Rect onscreenControllerRectangle4x3;
    public Rect onscreenControllerRectangle16x10;
    public Rect indexFingerDescriptionRectangle4x3;
    public Rect indexFingerDescriptionRectangle16x10;
    public Rect onscreenControllerDescriptionRectangle4x3;
    public Rect onscreenControllerDescriptionRectangle16x10;
    public Rect changeLaterDescriptionRectangle4x3;
    public Rect changeLaterDescriptionRectangle16x10;
    public Rect orRectangle4x3;
    public Rect orRectangle16x10;
    public Rect vignettingTexture4x3;
    public Rect vignettingTexture16x10;

    private Rect internalBackRectangle;
    private Rect internalTitleRect;
    private Rect internalIndexFingerRect;
    private Rect internalOnscreenControllerRect;
    private Rect internalIndexFingerDescriptionRect;
    private Rect internalOnscreenControllerDescriptionRect;
    private Rect internalChangeLaterDescriptionRect;
    private Rect internalOrRect;
    private Rect internalVignettingTextureRect;

    /// <summary>
    /// Gates all drawing and selection. FadeIn sets it, and HandleStateChange clears it once a
    /// fade-out has finished.
    /// </summary>
    private bool showMenu;
    private bool fading;
    /// <summary>
    /// Stays true for the whole fade-out, so a second click, stick press or Back cannot start
    /// another exit. HandleFade clears it when the fade ends.
    /// </summary>
    private bool isFadeOut;
    private float alpha;
    public float fadeTime = 1.35f;
    /// <summary>
    /// Time.time when the current fade began. With fadeOrigin (0 for fade-in, 1 for fade-out), it
    /// fixes alpha in HandleFade.
    /// </summary>
    private float fadeStart;
    private float fadeOrigin;

    /// <summary>
    /// Records which way the menu is leaving. GoBack or GoOn sets it, and HandleStateChange
    /// consumes it after the fade-out.
    /// </summary>
    private bool back;
    private bool next;
    private bool useVirtualController;
    /// <summary>
    /// Latch so that one stick deflection moves the highlight only once. It is released when the
    /// stick returns inside the ±0.4 dead zone.
    /// </summary>
    private bool movingInMenu;

    private WorldSelectMenu worldSelectMenu;
    private MainMenuGUI mainMenu;
    private ActivatedButton activatedButton;
    private ControllerHandler controllerHandler;

    private void Start()
    {
        controllerHandler = ControllerHandler.Instance;
        worldSelectMenu = GetComponent<WorldSelectMenu>();
        // Takes the first enabled MainMenuGUI on this GameObject. GoBack and GoOn play its button
        // sound, so one must be enabled.
        foreach (MainMenuGUI menu in GetComponents<MainMenuGUI>())
        {
            if (menu.enabled)
            {
                mainMenu = menu;
                break;
            }
        }
        // Must run before the first OnGUI, which writes overflow into the copied styles.
        SetStyles();
    }

    private void OnGUI()
    {
        // Nothing is drawn, and neither scheme button can fire, until FadeIn has been called.
        if (showMenu)
        {
            // HandleFade runs first so that alpha and the fading flag are current for everything
            // drawn below.
            HandleFade();
            CalculateRects();
            // The alpha set here applies to every GUI call that follows in this frame.
            GUI.color = GUI.color.ReplaceA(alpha);
            GUI.DrawTexture(internalVignettingTextureRect, vignettingTexture);
            GUI.Label(internalTitleRect, LocalizationManager.GetStringResource("MenuControlScheme"), titleTextStyle);
            GUI.Label(internalIndexFingerDescriptionRect, LocalizationManager.GetStringResource("MenuIndexFingerControl"), descriptionStyle);
            GUI.Label(internalOrRect, LocalizationManager.GetStringResource("MenuOr"), orStyle);
            GUI.Label(internalOnscreenControllerDescriptionRect, LocalizationManager.GetStringResource("MenuOnscreenControl"), descriptionStyle);
            GUI.Label(internalChangeLaterDescriptionRect, LocalizationManager.GetStringResource("MenuControlSchemeChangeLater"), descriptionStyle);
            // Runs after the labels but before the buttons. In the frame a fade-out completes, it
            // clears showMenu, so both scheme buttons return early and the next menu starts fading
            // in.
            HandleStateChange();
            IndexFingerButton();
            OnscreenControllerButton();
            BackButton();
        }
    }

    private void Update()
    {
        // Runs whether or not the menu is shown. Stick left steps from Touch to the on-screen
        // controller and stays there; from None it first highlights Touch.
        if (controllerHandler.JoyHorizontal < -0.4f)
        {
            if (!movingInMenu)
            {
                movingInMenu = true;
                switch (activatedButton)
                {
                    case ActivatedButton.Touch:
                        activatedButton = ActivatedButton.VirtualController;
                        break;
                    case ActivatedButton.VirtualController:
                        activatedButton = ActivatedButton.VirtualController;
                        break;
                    default:
                        activatedButton = ActivatedButton.Touch;
                        break;
                }
            }
        }
        else if (controllerHandler.JoyHorizontal > 0.4f)
        {
            if (!movingInMenu)
            {
                movingInMenu = true;
                switch (activatedButton)
                {
                    case ActivatedButton.VirtualController:
                        activatedButton = ActivatedButton.Touch;
                        break;
                    case ActivatedButton.Touch:
                        activatedButton = ActivatedButton.Touch;
                        break;
                    default:
                        activatedButton = ActivatedButton.Touch;
                        break;
                }
            }
        }
        else if (activatedButton == ActivatedButton.None && !isFadeOut && controllerHandler.Interact)
        {
            activatedButton = ActivatedButton.Touch;
        }
        else
        {
            movingInMenu = false;
        }
    }

    private void SetStyles()
    {
        // Copies are needed because each frame derives overflow from the original styles. Writing
        // to the originals would shrink the overflow again on every frame.
        currentIndexFingerStyle = new GUIStyle(indexFingerStyle);
        currentOnscreenControllerStyle = new GUIStyle(onscreenControllerStyle);
    }

    private RectOffset Scale(RectOffset offset, float scale)
    {
        // Scales each side and rounds to whole pixels. For example, left 7 at 0.2 gives 1.4, which
        // rounds to 1.
        return new RectOffset(Mathf.RoundToInt(offset.left * scale), Mathf.RoundToInt(offset.right * scale),
            Mathf.RoundToInt(offset.top * scale), Mathf.RoundToInt(offset.bottom * scale));
    }

    private void CalculateRects()
    {
        GUIScaleUtility.Update();
        // Only the 4:3 and 16:10 layouts are set. For any other Aspect value, the rectangles keep
        // their last values.
        switch (GUIScaleUtility.Aspect)
        {
            case SupportedAspect.A4x3:
                internalBackRectangle = GUIScaleUtility.GetRectFromCenterPercentage(backRectangle4x3);
                internalVignettingTextureRect = GUIScaleUtility.GetRectFromCenterPercentage(vignettingTexture4x3);
                internalIndexFingerRect = GUIScaleUtility.GetRectFromCenterPercentage(indexFingerRectangle4x3);
                internalOnscreenControllerRect = GUIScaleUtility.GetRectFromCenterPercentage(onscreenControllerRectangle4x3);
                internalIndexFingerDescriptionRect = GUIScaleUtility.GetRectFromCenterPercentage(indexFingerDescriptionRectangle4x3);
                internalOnscreenControllerDescriptionRect = GUIScaleUtility.GetRectFromCenterPercentage(onscreenControllerDescriptionRectangle4x3);
                internalChangeLaterDescriptionRect = GUIScaleUtility.GetRectFromCenterPercentage(changeLaterDescriptionRectangle4x3);
                internalOrRect = GUIScaleUtility.GetRectFromCenterPercentage(orRectangle4x3);
                break;
            case SupportedAspect.A16x10:
                internalBackRectangle = GUIScaleUtility.GetRectFromCenterPercentage(backRectangle16x10);
                internalVignettingTextureRect = GUIScaleUtility.GetRectFromCenterPercentage(vignettingTexture16x10);
                internalIndexFingerRect = GUIScaleUtility.GetRectFromCenterPercentage(indexFingerRectangle16x10);
                internalOnscreenControllerRect = GUIScaleUtility.GetRectFromCenterPercentage(onscreenControllerRectangle16x10);
                internalIndexFingerDescriptionRect = GUIScaleUtility.GetRectFromCenterPercentage(indexFingerDescriptionRectangle16x10);
                internalOnscreenControllerDescriptionRect = GUIScaleUtility.GetRectFromCenterPercentage(onscreenControllerDescriptionRectangle16x10);
                internalChangeLaterDescriptionRect = GUIScaleUtility.GetRectFromCenterPercentage(changeLaterDescriptionRectangle16x10);
                internalOrRect = GUIScaleUtility.GetRectFromCenterPercentage(orRectangle16x10);
                break;
        }
        // The title uses the same fixed rectangle for both aspects.
        internalTitleRect = GUIScaleUtility.GetRectFromCenterPercentage(new Rect(49.8f, 10, 10, 10));
    }

    private void IndexFingerButton()
    {
        if (!showMenu)
        {
            return;
        }
        GUI.color = GUI.color.ReplaceA(alpha);
        // Naming the control lets GUI.FocusControl below focus it when it is highlighted.
        GUI.SetNextControlName("IndexFingerCrtl");
        bool clicked = Input.GetMouseButton(0) && internalIndexFingerRect.Contains(GUIScaleUtility.GetMousePosition());
        // Pressed look applies while no fade runs and the button is either held with the mouse or
        // highlighted without Interact held. Overflow then shrinks to a fifth, so 10 px becomes 2;
        // otherwise the original overflow is restored.
        currentIndexFingerStyle.overflow = !fading && (clicked || (activatedButton == ActivatedButton.Touch && !controllerHandler.Interact)) ? Scale(indexFingerStyle.overflow, 0.2f) : indexFingerStyle.overflow;
        // Selected either by a GUI click or by Interact while Touch is highlighted.
        bool indexFinger = GUI.Button(internalIndexFingerRect, string.Empty, currentIndexFingerStyle) || (activatedButton == ActivatedButton.Touch && controllerHandler.Interact);
        // isFadeOut stops a selection from repeating while the menu fades out.
        if (indexFinger && !isFadeOut)
        {
            useVirtualController = false;
            GoOn();
        }
        if (activatedButton == ActivatedButton.Touch)
        {
            GUI.FocusControl("IndexFingerCrtl");
        }
    }

    private void OnscreenControllerButton()
    {
        if (!showMenu)
        {
            return;
        }
        GUI.color = GUI.color.ReplaceA(alpha);
        GUI.SetNextControlName("OnscreenControllerCrtl");
        bool clicked = Input.GetMouseButton(0) && internalOnscreenControllerRect.Contains(GUIScaleUtility.GetMousePosition());
        currentOnscreenControllerStyle.overflow = !fading && (clicked || (activatedButton == ActivatedButton.VirtualController && !controllerHandler.Interact)) ? Scale(onscreenControllerStyle.overflow, 0.2f) : onscreenControllerStyle.overflow;
        // Same rules as the touch button, keyed to the VirtualController highlight.
        // useVirtualController must be set before GoOn, which persists it.
        bool withController = GUI.Button(internalOnscreenControllerRect, string.Empty, currentOnscreenControllerStyle) || (activatedButton == ActivatedButton.VirtualController && controllerHandler.Interact);
        if (withController && !isFadeOut)
        {
            useVirtualController = true;
            GoOn();
        }
        if (activatedButton == ActivatedButton.VirtualController)
        {
            GUI.FocusControl("OnscreenControllerCrtl");
        }
    }

    private void BackButton()
    {
        GUI.SetNextControlName("BackCrtl");
        bool clicked = Input.GetMouseButton(0) && internalBackRectangle.Contains(GUIScaleUtility.GetMousePosition());
        // While held with the mouse and no fade is running, the back button grows by 10% around
        // its centre.
        Rect rect = !fading && clicked ? Scale(internalBackRectangle, 1.1f) : internalBackRectangle;
        // Controller Back also exits, without a click. GoBack's showMenu check keeps this inert
        // once the menu is hidden.
        if (GUI.Button(rect, string.Empty, backStyle) || controllerHandler.Back)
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

    private void GoOn()
    {
        if (!isFadeOut && showMenu)
        {
            mainMenu.ButtonSound();
            next = true;
            // Clears the ShowControllerSchemeMenu setting and stores the chosen scheme under the
            // key defined by InitializeGame.
            PersistenceManager.Configuration.SetBool("ShowControllerSchemeMenu", false);
            PersistenceManager.Configuration.SetBool(InitializeGame.VIRTUAL_CONTROLLER_KEY, useVirtualController);
            // Applies the choice to ControllerHandler at once, and Save writes both settings
            // before the fade-out starts.
            ControllerHandler.useVirtualJoystick = useVirtualController;
            PersistenceManager.Configuration.Save();
            FadeOut();
        }
    }

    private void HandleStateChange()
    {
        // Waits until no fade is running and an exit was requested. Because GoBack and GoOn start
        // a fade-out, this passes only once that fade has finished.
        if (fading || (!back && !next))
        {
            return;
        }
        showMenu = false;
        // Only one of back or next is ever set per exit, because isFadeOut blocks a second
        // request.
        if (back)
        {
            back = false;
            mainMenu.FadeIn();
        }
        else if (next)
        {
            next = false;
            worldSelectMenu.FadeIn();
        }
    }

    private Rect Scale(Rect rect, float scale)
    {
        // Grows or shrinks a rectangle about its centre. Width 100 at scale 1.1 becomes 110, and
        // xMin moves left by 5.
        float x = (rect.width * scale - rect.width) * 0.5f;
        float y = (rect.height * scale - rect.height) * 0.5f;
        return new Rect(rect.xMin - x, rect.yMin - y, rect.width * scale, rect.height * scale);
    }

    public void FadeIn()
    {
        // Starts alpha at 0 and rising. Clearing focus drops any control the previous menu had
        // focused.
        showMenu = true;
        Fade(0f);
        GUI.FocusControl(string.Empty);
    }

    public void FadeOut()
    {
        // Starts alpha at 1 and falling. showMenu stays true until HandleStateChange sees the fade
        // end.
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
        // progress runs from 0 to 1 over fadeTime seconds. For example, 0.675 s into a 1.35 s fade
        // gives 0.5.
        float progress = Mathf.Clamp01((Time.time - fadeStart) / this.fadeTime);
        // alpha = |origin − progress|, so it rises during a fade-in and falls during a fade-out.
        // Halfway through a fade-out, alpha is 0.5.
        this.alpha = Mathf.Abs(this.fadeOrigin - progress);
        // At the end both flags drop, which lets HandleStateChange hand over and allows new
        // selections.
        if (progress >= 1f)
        {
            this.fading = false;
            this.isFadeOut = false;
        }
    }
}
