/*
 * At Start, sets the attached Toggle to whether the virtual joystick is in use.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Toggle))]
public class VirtualControllerBinding : MonoBehaviour
{
    /* 
	 * Initialize the state
	 */
    void Start()
    {
        this.GetComponent<Toggle>().isOn = ControllerHandler.useVirtualJoystick;
    }
}
