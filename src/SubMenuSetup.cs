/*
 * Arranges submenu buttons at Awake by moving them from the Available child into the Center and
 * Right containers in a fixed order. Each button is found by its enum name. In the center row, a
 * copy of the Space object is placed between consecutive buttons. Example: Center receives
 * Credits, a space copy, then Exit.
 */
using UnityEngine;

public class SubMenuSetup : MonoBehaviour
{
    private Transform available;
    private Button[] center = new[] { Button.Credits, Button.Exit };
    private Button[] right = new[] { Button.Sound, Button.Options, Button.Achievements };

    enum Button { Achievements, Credits, Exit, Options, Sound }

    void Awake()
    {
        Transform parent = GetComponent<Transform>();
        available = parent.FindChildByName("Available");
        Setup(center, parent.FindChildByName("Center"), available.FindChildByName("Space").gameObject);
        Setup(right, parent.FindChildByName("Right"), null);
    }

    void Setup(Button[] buttons, Transform parent, GameObject space)
    {
        if (buttons.Length > 0)
        {
            Transform target = GetAvailableTransform(buttons[0]);
            target.SetParent(parent, false);
        }


        for (int i = 1; i < buttons.Length; i++)
        {    
            if (space != null)
            {
                Instantiate(space).transform.SetParent(parent, false);
            }
            Transform target = GetAvailableTransform(buttons[i]);
            target.SetParent(parent, false);
        }
    }

    Transform GetAvailableTransform(Button button)
    {
        return available.Find(button.ToString());
    }
}
