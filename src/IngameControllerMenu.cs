/*
 * Shows a controller-help overlay while the game is paused, fading a vignette and a controller
 * picture in and out using real time. FadeIn is called from outside; it shows the overlay and
 * hides IngameMenu. Escape, the controller's back input or the on-screen back button start a
 * fade-out, and when that fade ends HandleStateChange hides the overlay and shows IngameMenu
 * again. The rects come from a 4:3 or a 16:10 percentage layout, chosen by the screen aspect.
 */
using UnityEngine;

public class IngameControllerMenu : MonoBehaviour
{
    public float fadeTime = 1.35f;
    public Texture2D controllerTexture = null;
    public Texture2D vignettingTexture = null;

    public GUIStyle backStyle = null;

    public Rect backRectangle4x3;
    public Rect backRectangle16x10;

    public Rect controllerTexture4x3;
    public Rect controllerTexture16x10;

    public Rect vignettingTexture4x3;
    public Rect vignettingTexture16x10;

    Rect internalBackRectangle;
    Rect internalControllerTextureRect;
    Rect internalVignettingTextureRect;

    bool showMenu;
    bool fading;
    bool isFadeOut;
    float alpha;
    /// <summary>
    /// fadeStart holds realtimeSinceStartup at the start of a fade; fadeOrigin is 0 for a fade-in
    /// and 1 for a fade-out, as used by HandleFade.
    /// </summary>
    float fadeStart;
    float fadeOrigin;
    /// <summary>
    /// Set when a fade-out should return to IngameMenu, and consumed by HandleStateChange once the
    /// fade has finished.
    /// </summary>
    bool back;

    ControllerHandler controllerHandler;
    IngameMenu ingameMenu;


    public bool ShowMenu
    {
        get
        {
            return showMenu;
        }
    }


    void Start()
    {
        controllerHandler = ControllerHandler.Instance;

        ingameMenu = GetComponent<IngameMenu>();
    }

    void Update()
    {
        // Any state other than Paused hides the overlay at once, with no fade and no handoff to
        // IngameMenu.
        if (TimeManager.CurrentState != TimeManager.State.Paused)
        {
            showMenu = false;
            return;
        }

        if (controllerHandler.Back || Input.GetKeyDown(KeyCode.Escape))
        {
            GoBack();
        }
    }

    void OnGUI()
    {
        if(showMenu)
        {
            HandleFade();
            CalculateRects();

            GUI.color = GUI.color.ReplaceA(alpha);

            GUI.DrawTexture(internalVignettingTextureRect, vignettingTexture);
            GUI.DrawTexture(internalControllerTextureRect, controllerTexture);

            
            // This runs after HandleFade, so the overlay closes in the same pass in which the
            // fade-out reaches zero alpha.
            HandleStateChange();

            // Android TV builds get no on-screen back button; the back input in Update still works
            // there.
            if (!GlobalVariables.isAndroidTV)
            {
                BackButton();
            }
        }
   
    }

    void CalculateRects()
    {
        GUIScaleUtility.Update();
        // Aspects other than these two keep the rects from the last computation, which are
        // zero-sized rects before any computation.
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
    }

    void BackButton()
    {
        GUI.SetNextControlName("BackCrtl");
        // The button is drawn 10% larger while the mouse is held down over it and no fade is
        // running.
        bool pressed = Input.GetMouseButton(0) && internalBackRectangle.Contains(GUIScaleUtility.GetMousePosition());
        Rect rect = !fading && pressed ? Scale(internalBackRectangle, 1.1f) : internalBackRectangle;

        // GUI.Button is evaluated first so the control is always drawn; the extra checks only
        // block the click during a fade-out or while the overlay is hidden.
        if (GUI.Button(rect, string.Empty, backStyle) && !isFadeOut && showMenu)
        {
            GoBack();
        }
    }

    void GoBack()
    {
        // Repeat presses are ignored while a fade-out is running or when the overlay is not shown.
        if(isFadeOut || !showMenu)
        {
            return;
        }

        back = true;
        FadeOut();
    }

    void HandleStateChange()
    {
        if (fading || !back)
        {
            return;
        }


        showMenu = false;

        if (back)
        {
            back = false;
            ingameMenu.MenuShown = true;
        }

    }

    Rect Scale(Rect rect, float scale)
    {
        // The rect grows about its center: a width of 100 at scale 1.1 becomes 110, with xMin
        // moved left by 5.
        float dx = (rect.width * scale - rect.width) * 0.5f;
        float dy = (rect.height * scale - rect.height) * 0.5f;
        return new Rect(rect.xMin - dx, rect.yMin - dy, rect.width * scale, rect.height * scale);
    }

    public void FadeIn()
    {
        showMenu = true;
        Fade(0f);
        // Clears keyboard focus so that no GUI control starts out focused when the overlay opens.
        GUI.FocusControl(string.Empty);
        ingameMenu.MenuShown = false;
    }

    public void FadeOut()
    {
        Fade(1f);
        isFadeOut = true;
    }

    void Fade(float origin)
    {
        fading = true;
        fadeStart = Time.realtimeSinceStartup;
        fadeOrigin = origin;
    }

    void HandleFade()
    {
        if (!fading)
        {
            return;
        }

        // Real time is used, so the fade is unaffected by Time.timeScale.
        float t =
            Mathf.Clamp01((Time.realtimeSinceStartup - fadeStart) / fadeTime);
        // With origin 0 the alpha rises as t (a fade-in); with origin 1 it falls as 1 - t. For
        // example, with a fadeTime of 1.35 and 0.675 s elapsed, t is 0.5 and the alpha is 0.5 in
        // either direction.
        alpha = Mathf.Abs(fadeOrigin - t);

        // isFadeOut is cleared at the end of any fade, which lets GoBack act again.
        if (t >= 1f)
        {
            fading = false;
            isFadeOut = false;
        }
    }
}
