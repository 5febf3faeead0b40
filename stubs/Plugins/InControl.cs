// Stand-in for the InControl input plug-in (InputManager, InputDevice, InputControl,
// TwoAxisInputControl, InControlManager); no pads are read here: the host or a test sets the active
// device's controls, and InControlManager closes each frame so WasPressed holds for one frame.
using UnityEngine;

namespace InControl
{
	public class InputControl
	{
		private float value;
		private float lastValue;

		public float Value { get { return value; } }
		public bool IsPressed { get { return value != 0f; } }
		// Pressed now, not pressed at the end of the last frame.
		public bool WasPressed { get { return value != 0f && lastValue == 0f; } }

		// For the host: the control's value (buttons 0 or 1, triggers 0..1, sticks -1..1).
		public void SetValue(float newValue) { value = newValue; }

		internal void EndFrame() { lastValue = value; }

		public static implicit operator bool(InputControl control) { return control.IsPressed; }
		public static implicit operator float(InputControl control) { return control.Value; }
	}

	public class TwoAxisInputControl
	{
		public float X { get; private set; }
		public float Y { get; private set; }

		// For the host: the stick's position, each axis -1..1.
		public void SetValue(float x, float y) { X = x; Y = y; }
	}

	public class InputDevice
	{
		// For the host: the device's description, e.g. "XBox 360 Controller on Mac".
		public string Meta = string.Empty;

		public readonly InputControl LeftTrigger = new InputControl();
		public readonly InputControl RightTrigger = new InputControl();
		public readonly InputControl RightBumper = new InputControl();
		public readonly InputControl Action1 = new InputControl();
		public readonly InputControl Action2 = new InputControl();
		public readonly InputControl Action3 = new InputControl();
		public readonly InputControl Action4 = new InputControl();
		public readonly InputControl Menu = new InputControl();
		public readonly InputControl RightStickX = new InputControl();
		public readonly InputControl RightStickY = new InputControl();
		public readonly TwoAxisInputControl Direction = new TwoAxisInputControl();

		public bool MenuWasPressed { get { return Menu.WasPressed; } }

		internal void EndFrame()
		{
			foreach (InputControl control in new[] { LeftTrigger, RightTrigger, RightBumper, Action1, Action2, Action3, Action4, Menu, RightStickX, RightStickY })
			{
				control.EndFrame();
			}
		}
	}

	public static class InputManager
	{
		static InputManager()
		{
			Host.Resetting += () => ActiveDevice = new InputDevice();
		}

		// The device the player uses last; with no pad attached, a device at rest. The host may set another.
		public static InputDevice ActiveDevice { get; set; } = new InputDevice();

		internal static void EndFrame() { ActiveDevice.EndFrame(); }
	}

	public class InControlManager : MonoBehaviour
	{
		void LateUpdate()
		{
			InputManager.EndFrame();
		}
	}
}
