/*
 * The world select menu, drawn with IMGUI like ControlSchemeMenu: the levels of one world (from
 * SceneManager.Levels) as numbered buttons, arrows to the previous and next world, a HARD switch
 * (dimmed while off) and Back. A level button fades the menu out and starts that level, normal or
 * HARD, through SceneManager; Back fades back to the main menu. With a controller the stick moves
 * the selection (left and right over the levels and the HARD switch, up and down over the worlds)
 * and interact presses it. Positions are centre and size in screen percentages.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldSelectMenu : MonoBehaviour
{
    public Texture2D vignettingTexture;

    public GUIStyle titleTextStyle;
    public GUIStyle buttonStyle;
    public GUIStyle backStyle;

    /// <summary>
    /// Both rectangles are a centre and a size in screen percentages: the Back button is centred 8%
    /// from the left and 90% down, 10% wide and 13% high; the vignette is centred and covers the
    /// whole screen.
    /// </summary>
    public Rect backRectangle = new Rect(8, 90, 10, 13);
    public Rect vignettingTextureRectangle = new Rect(50, 50, 100, 100);

    public float fadeTime = 1.35f;

    /// <summary>
    /// Fade state: fading runs from Fade until HandleFade reaches the end, and isFadeOut stays true
    /// for the whole of a fade out, which blocks input and further choices.
    /// </summary>
    private bool showMenu;
    private bool fading;
    private bool isFadeOut;
    private float alpha;
    private float fadeStart;
    private float fadeOrigin;

    /// <summary>
    /// A pending destination, either back or levelToStart, is acted on only once the fade out has
    /// finished.
    /// </summary>
    private bool back;
    /// <summary>
    /// Set while the stick is out of the 0.4 dead zone, so that one push moves the selection by one
    /// step; it clears only when both axes return inside the dead zone.
    /// </summary>
    private bool movingInMenu;
    private bool hard;
    private int world;
    private int worldCount;
    // The selected level; one past the last level selects the HARD switch.
    private int selected;
    private SceneManager.Level levelToStart;

    private MainMenuGUI mainMenu;
    private ControllerHandler controllerHandler;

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
        foreach (SceneManager.Level level in SceneManager.Levels)
        {
            // WorldID is zero-based, so the highest ID plus one gives the world count.
            worldCount = Mathf.Max(worldCount, level.WorldID + 1);
        }
    }

    public void Init()
    {
        world = 0;
        selected = 0;
        hard = false;
    }

    private void OnGUI()
    {
        if (!showMenu)
        {
            return;
        }
        // HandleFade runs first so that alpha is current before anything is drawn, and every later
        // control takes its opacity from GUI.color.
        HandleFade();
        GUIScaleUtility.Update();
        GUI.color = GUI.color.ReplaceA(alpha);
        GUI.DrawTexture(GUIScaleUtility.GetRectFromCenterPercentage(vignettingTextureRectangle), vignettingTexture);
        GUI.Label(Place(50, 12, 40, 10), "W" + (world + 1), titleTextStyle);
        if (GUI.Button(Place(20, 12, 8, 10), "<", buttonStyle))
        {
            ChangeWorld(-1);
        }
        if (GUI.Button(Place(80, 12, 8, 10), ">", buttonStyle))
        {
            ChangeWorld(1);
        }
        List<SceneManager.Level> levels = WorldLevels();
        for (int i = 0; i < levels.Count; i++)
        {
            GUI.SetNextControlName("Level" + i);
            // Five buttons per row: i % 5 picks a column centred at 20, 35, 50, 65 or 80%, and i /
            // 5 picks a row 22% lower each time. For example, i = 7 gives x 50%, y 57%, labelled
            // "08".
            if (GUI.Button(Place(20 + (i % 5) * 15, 35 + (i / 5) * 22, 12, 18), (i + 1).ToString("00"), buttonStyle))
            {
                StartLevel(levels[i]);
            }
        }
        // The HARD switch is named with the index one past the last level, the value of selected
        // that means the switch, so FocusControl can highlight it.
        GUI.SetNextControlName("Level" + levels.Count);
        // Drawn at half opacity while HARD is off.
        GUI.color = GUI.color.ReplaceA(hard ? alpha : alpha * 0.5f);
        if (GUI.Button(Place(80, 90, 18, 10), "HARD", buttonStyle))
        {
            hard = !hard;
        }
        GUI.color = GUI.color.ReplaceA(alpha);
        if (GUI.Button(GUIScaleUtility.GetRectFromCenterPercentage(backRectangle), string.Empty, backStyle))
        {
            GoBack();
        }
        if (controllerHandler.ControllerEnabled)
        {
            GUI.FocusControl("Level" + selected);
        }
        // This runs at the end of OnGUI, so a fade that finished in HandleFade this frame hands
        // off at once.
        HandleStateChange();
    }

    private void Update()
    {
        // The stick is ignored while the menu is hidden or fading out, so a chosen level or Back
        // cannot be followed by another choice. Input is still read during a fade in.
        if (!showMenu || isFadeOut)
        {
            return;
        }
        // JoyHorizontal is negative when the stick is pushed right.
        float horizontal = -controllerHandler.JoyHorizontal;
        float vertical = controllerHandler.JoyVertical;
        List<SceneManager.Level> levels = WorldLevels();
        if (Mathf.Abs(horizontal) > 0.4f || Mathf.Abs(vertical) > 0.4f)
        {
            if (!movingInMenu && Mathf.Abs(horizontal) > 0.4f)
            {
                // The horizontal axis wins when both axes pass the dead zone. The clamp includes
                // levels.Count, the HARD switch. With 10 levels, selected 10 is the switch, and a
                // further push right stays at 10.
                selected = Mathf.Clamp(selected + (horizontal > 0f ? 1 : -1), 0, levels.Count);
            }
            else if (!movingInMenu)
            {
                // Pushing the stick up (positive vertical) goes to the previous world.
                ChangeWorld(vertical > 0f ? -1 : 1);
            }
            movingInMenu = true;
        }
        else
        {
            movingInMenu = false;
        }
        if (controllerHandler.Interact)
        {
            if (selected == levels.Count)
            {
                hard = !hard;
            }
            else
            {
                StartLevel(levels[selected]);
            }
        }
        if (controllerHandler.Back)
        {
            GoBack();
        }
    }

    private static Rect Place(float centerX, float centerY, float width, float height)
    {
        return GUIScaleUtility.GetRectFromCenterPercentage(centerX, centerY, width, height);
    }

    private List<SceneManager.Level> WorldLevels()
    {
        // FindAll keeps SceneManager's order and filters on both world and difficulty, so toggling
        // HARD swaps the whole list of buttons.
        return SceneManager.Levels.FindAll(level => level.WorldID == world && level.IsHard == hard);
    }

    private void ChangeWorld(int step)
    {
        // Clamped to the existing worlds; the selection goes back to the first level.
        world = Mathf.Clamp(world + step, 0, worldCount - 1);
        selected = 0;
    }

    private void StartLevel(SceneManager.Level level)
    {
        // Ignored while hidden or fading out, so a second click during the fade cannot replace the
        // level already chosen.
        if (!isFadeOut && showMenu)
        {
            mainMenu.ButtonSound();
            levelToStart = level;
            FadeOut();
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
        // Waits until the fade has ended and something is pending; when both are set, back is
        // handled first.
        if (fading || (!back && levelToStart == null))
        {
            return;
        }
        showMenu = false;
        if (back)
        {
            back = false;
            mainMenu.FadeIn();
        }
        else
        {
            SceneManager.Instance.LoadLevel(levelToStart);
            levelToStart = null;
        }
    }

    public void FadeIn()
    {
        showMenu = true;
        Fade(0f);
        // An empty control name clears the focus left from an earlier visit.
        GUI.FocusControl(string.Empty);
    }

    private void FadeOut()
    {
        // With origin 1, HandleFade gives alpha = 1 − progress, so the menu fades from opaque to
        // clear.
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
        // Progress runs from 0 to 1 over fadeTime. For a fade out with fadeTime 1.35, after 0.27 s
        // value is 0.2 and alpha is |1 − 0.2| = 0.8; a fade in at the same moment gives 0.2.
        float value = Mathf.Clamp01((Time.time - fadeStart) / fadeTime);
        alpha = Mathf.Abs(fadeOrigin - value);
        if (value >= 1f)
        {
            fading = false;
            // Ending any fade clears isFadeOut, which lets HandleStateChange act and lets the menu
            // take input again.
            isFadeOut = false;
        }
    }
}
