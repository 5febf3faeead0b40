/*
 * The scene's main light. Its colour at Awake is the normal colour; in Danger it leans toward the
 * danger colour by StateProgression (CameraDanger feeds the sleepwalker's danger progress), and at
 * Night (WinCamera, in the outro) it takes the night colour. The light moves toward the wanted
 * colour a little each frame, so a change of state fades rather than cuts.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class GlobalLight : MonoBehaviour
{
    public enum LightState
    {
        Normal,
        Danger,
        Night
    }

    public Color dangerColor = new Color(1f, 0.25f, 0.2f);
    public Color nightColor = new Color(0.2f, 0.25f, 0.5f);
    /// <summary>
    /// Share of the remaining colour difference covered per second.
    /// </summary>
    public float fadeSpeed = 3f;
    private Color normalColor;

    public LightState State { get; set; }
    public float StateProgression { get; set; }

    void Awake()
    {
        normalColor = light.color;
    }

    void Update()
    {
        Color target = State == LightState.Night ? nightColor
            : Color.Lerp(normalColor, dangerColor, State == LightState.Danger ? StateProgression : 0f);
        light.color = Color.Lerp(light.color, target, Mathf.Clamp01(fadeSpeed * Time.deltaTime));
    }
}
