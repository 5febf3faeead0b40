// Stand-in for the Moga controller plug-in (Moga_Input, Moga_ControllerManager). A Moga pad shows its
// buttons and sticks as joystick keys and axes of UnityEngine.Input (the host drives those), so
// Moga_Input answers from UnityEngine.Input; the host says whether a pad is connected.
using UnityEngine;

public static class Moga_Input
{
	public static bool anyKey { get { return Input.anyKey; } }
	public static Touch[] touches { get { return Input.touches; } }
	public static int touchCount { get { return Input.touchCount; } }
	public static bool multiTouchEnabled { get { return Input.multiTouchEnabled; } }

	public static float GetAxis(string axisName) { return Input.GetAxis(axisName); }
	// An unknown key name throws ArgumentException, as UnityEngine.Input does.
	public static bool GetKey(string name) { return Input.GetKey(name); }
	public static bool GetKey(KeyCode key) { return Input.GetKey(key); }
	public static bool GetKeyDown(KeyCode key) { return Input.GetKeyDown(key); }
	public static bool GetMouseButton(int button) { return Input.GetMouseButton(button); }
	public static bool GetMouseButtonDown(int button) { return Input.GetMouseButtonDown(button); }

	// Hooks the pad's input into UnityEngine.Input on a device; here the host drives Input directly.
	public static void RegisterMogaController() { }
}

public class Moga_ControllerManager : MonoBehaviour
{
	// For the host: whether a Moga pad is connected.
	public static bool PadConnected;

	static Moga_ControllerManager()
	{
		Host.Resetting += () => PadConnected = false;
	}

	public bool isControllerConnected() { return PadConnected; }
}
