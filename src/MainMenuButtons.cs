/*
 * The main menu's buttons (Play, Credits, Options, Exit), drawn with IMGUI on their own object. A
 * tap or click on one, or the interact button on the one picked with the stick, goes to the
 * enabled MainMenuGUI, which answers with the matching event here: the buttons then fade out and
 * hide their object until MainMenuGUI shows them again (SetAlpha, FadeIn, SetActive). They are
 * available only while fully shown. Rectangles are centre and size in screen percentages.
 */
using System;
using UnityEngine;

public class MainMenuButtons : MonoBehaviour
{
    private static readonly string[] LABELS = { "MenuPlay", "MenuCredits", "MenuOptions", "MenuExit" };

    public GUIStyle buttonStyle;
    public Rect[] rectangles = { new Rect(50, 40, 24, 9), new Rect(50, 52, 24, 9), new Rect(50, 64, 24, 9), new Rect(50, 76, 24, 9) };
    public float fadeTime = 0.5f;

    private MainMenuGUI mainMenu;
    private float alpha;
    private float targetAlpha;
    private int selected;
    private bool movingInMenu;

    public bool IsAvailable
    {
        get { return alpha == 1f && targetAlpha == 1f; }
    }

    private void Start()
    {
        foreach (MainMenuGUI menu in FindObjectsOfType<MainMenuGUI>())
        {
            if (menu.enabled)
            {
                mainMenu = menu;
            }
        }
    }

    public void SetAlpha(float alpha)
    {
        this.alpha = alpha;
    }

    public void FadeIn()
    {
        targetAlpha = 1f;
    }

    public void PlayEvent()
    {
        targetAlpha = 0f;
    }

    public void CreditsEvent()
    {
        targetAlpha = 0f;
    }

    public void OptionsEvent()
    {
        targetAlpha = 0f;
    }

    public void ExitEvent()
    {
        targetAlpha = 0f;
    }

    private void Update()
    {
        alpha = Mathf.MoveTowards(alpha, targetAlpha, Time.deltaTime / fadeTime);
        if (alpha == 0f && targetAlpha == 0f)
        {
            gameObject.SetActive(false);
        }

        float vertical = ControllerHandler.Instance.JoyVertical;
        if (Mathf.Abs(vertical) > 0.4f)
        {
            if (!movingInMenu)
            {
                selected = Mathf.Clamp(selected + (vertical > 0f ? -1 : 1), 0, LABELS.Length - 1);
            }
            movingInMenu = true;
        }
        else
        {
            movingInMenu = false;
        }
    }

    private void OnGUI()
    {
        GUIScaleUtility.Update();
        GUI.color = GUI.color.ReplaceA(alpha);
        Action[] events = { mainMenu.PlayEvent, mainMenu.CreditsEvent, mainMenu.OptionsEvent, mainMenu.ExitEvent };
        for (int i = 0; i < LABELS.Length; i++)
        {
            GUI.SetNextControlName(LABELS[i]);
            if (GUI.Button(GUIScaleUtility.GetRectFromCenterPercentage(rectangles[i]), LocalizationManager.GetStringResource(LABELS[i]), buttonStyle)
                || (i == selected && ControllerHandler.Instance.Interact))
            {
                events[i]();
            }
        }
        if (ControllerHandler.Instance.ControllerEnabled)
        {
            GUI.FocusControl(LABELS[selected]);
        }
    }
}
