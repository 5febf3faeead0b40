/*
 * A Button subclass that adds nothing to UnityEngine.UI.Button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ToggleButton : UnityEngine.UI.Button
{
}
