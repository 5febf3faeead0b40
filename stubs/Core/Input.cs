// Stand-in for UnityEngine's Input and Touch. The host or a test sets what is held (Set* members);
// the Down/Up queries are true during the one frame in which the held state changed
// (the Unity engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase) : this()
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
			tapCount = 1;
		}

		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		static readonly HashSet<string> buttons = new HashSet<string>(), lastButtons = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Vector3 m_mousePosition;
		static Touch[] m_touches = new Touch[0];
		static Dictionary<string, KeyCode> names;
		static readonly Dictionary<string, KeyCode[]> buttonKeys = new Dictionary<string, KeyCode[]>();
		static bool touchHoldsMouse;

		/// <summary>
		/// Only stored here: SetTouches passes on every touch whatever its value, while Unity with
		/// multi-touch off reports at most one touch.
		/// </summary>
		public static bool multiTouchEnabled = true;

		// Host side

		public static void SetKey(KeyCode key, bool held) { if (held) keys.Add(key); else keys.Remove(key); }
		public static void SetButton(string name, bool held) { if (held) buttons.Add(name); else buttons.Remove(name); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetMouseButton(int button, bool held) { SetKey(KeyCode.Mouse0 + button, held); }
		public static void SetMousePosition(Vector3 p) { m_mousePosition = p; }
		// The project's input settings: the keys and mouse buttons that also press a virtual button.
		public static void MapButton(string name, params KeyCode[] mapped) { buttonKeys[name] = mapped; }

		// The first touch is also the mouse, as on a phone (simulateMouseWithTouches): it moves the pointer,
		// which stays where it lifted, and holds mouse button 0 until it ends or is cancelled.
		public static void SetTouches(params Touch[] t)
		{
			m_touches = t ?? new Touch[0];
			if (m_touches.Length > 0) m_mousePosition = m_touches[0].position;
			bool down = m_touches.Length > 0 && m_touches[0].phase != TouchPhase.Ended && m_touches[0].phase != TouchPhase.Canceled;
			if (down || touchHoldsMouse) SetMouseButton(0, down);
			touchHoldsMouse = down;
		}

		internal static void EndFrame()
		{
			lastKeys.Clear();
			lastKeys.UnionWith(keys);
			lastButtons.Clear();
			lastButtons.UnionWith(buttons);
		}

		internal static void Reset()
		{
			keys.Clear(); lastKeys.Clear(); buttons.Clear(); lastButtons.Clear(); axes.Clear();
			m_mousePosition = Vector3.zero;
			m_touches = new Touch[0];
			touchHoldsMouse = false;
			multiTouchEnabled = true;
		}

		// Keys

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }

		public static bool anyKey { get { return keys.Count > 0 || buttons.Count > 0; } }

		public static bool anyKeyDown
		{
			get
			{
				foreach (KeyCode k in keys) if (!lastKeys.Contains(k)) return true;
				foreach (string b in buttons) if (!lastButtons.Contains(b)) return true;
				return false;
			}
		}

		// Unity's key names: "a", "1", "space", "page up", "left shift", "[1]" (keypad), "f1", "mouse 0", "joystick 1 button 0", ...
		static KeyCode KeyFromName(string name)
		{
			if (names == null)
			{
				Dictionary<string, KeyCode> n = new Dictionary<string, KeyCode>();
				for (KeyCode k = KeyCode.A; k <= KeyCode.Z; k++) n[((char)k).ToString()] = k;
				for (int i = 0; i < 10; i++) { n[i.ToString()] = KeyCode.Alpha0 + i; n["[" + i + "]"] = KeyCode.Keypad0 + i; }
				for (int i = 1; i <= 15; i++) n["f" + i] = KeyCode.F1 + i - 1;
				for (int i = 0; i <= 6; i++) n["mouse " + i] = KeyCode.Mouse0 + i;
				for (int i = 0; i < 20; i++) { n["joystick button " + i] = KeyCode.JoystickButton0 + i; n["joystick 1 button " + i] = KeyCode.Joystick1Button0 + i; }
				string[] words = { "backspace", "tab", "clear", "return", "pause", "escape", "space", "delete", "up", "down", "right", "left",
					"insert", "home", "end", "page up", "page down", "numlock", "caps lock", "scroll lock", "right shift", "left shift",
					"right ctrl", "left ctrl", "right alt", "left alt", "right cmd", "left cmd", "enter", "[.]", "[/]", "[*]", "[-]", "[+]", "[=]",
					"-", "=", "[", "]", "\\", ";", "'", ",", ".", "/", "`" };
				KeyCode[] codes = { KeyCode.Backspace, KeyCode.Tab, KeyCode.Clear, KeyCode.Return, KeyCode.Pause, KeyCode.Escape, KeyCode.Space,
					KeyCode.Delete, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.Insert, KeyCode.Home,
					KeyCode.End, KeyCode.PageUp, KeyCode.PageDown, KeyCode.Numlock, KeyCode.CapsLock, KeyCode.ScrollLock, KeyCode.RightShift,
					KeyCode.LeftShift, KeyCode.RightControl, KeyCode.LeftControl, KeyCode.RightAlt, KeyCode.LeftAlt, KeyCode.RightCommand,
					KeyCode.LeftCommand, KeyCode.KeypadEnter, KeyCode.KeypadPeriod, KeyCode.KeypadDivide, KeyCode.KeypadMultiply,
					KeyCode.KeypadMinus, KeyCode.KeypadPlus, KeyCode.KeypadEquals, KeyCode.Minus, KeyCode.Equals, KeyCode.LeftBracket,
					KeyCode.RightBracket, KeyCode.Backslash, KeyCode.Semicolon, KeyCode.Quote, KeyCode.Comma, KeyCode.Period, KeyCode.Slash,
					KeyCode.BackQuote };
				for (int i = 0; i < words.Length; i++) n[words[i]] = codes[i];
				names = n;
			}
			KeyCode key;
			if (name == null || !names.TryGetValue(name, out key)) throw new ArgumentException("Input Key named: " + name + " is unknown");
			return key;
		}

		// Virtual buttons and axes (any name): a button is held when set so, or when a key mapped to it is held.

		public static bool GetButtonDown(string name) { return ButtonHeld(name, buttons, keys) && !ButtonHeld(name, lastButtons, lastKeys); }
		/// <summary>
		/// A button name that is neither set nor mapped gives false here, unlike Unity, which
		/// throws an ArgumentException for a button that is not set up in the input settings.
		/// </summary>
		public static bool GetButtonUp(string name) { return !ButtonHeld(name, buttons, keys) && ButtonHeld(name, lastButtons, lastKeys); }

		static bool ButtonHeld(string name, HashSet<string> heldButtons, HashSet<KeyCode> heldKeys)
		{
			KeyCode[] mapped;
			if (heldButtons.Contains(name)) return true;
			if (buttonKeys.TryGetValue(name, out mapped)) foreach (KeyCode key in mapped) if (heldKeys.Contains(key)) return true;
			return false;
		}

		/// <summary>
		/// An unknown axis gives 0 here, where Unity throws an ArgumentException. A set value is
		/// returned at once, without the sensitivity and gravity smoothing Unity applies to
		/// key-driven axes.
		/// </summary>
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }

		// Mouse

		public static Vector3 mousePosition { get { return m_mousePosition; } }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		// Touches

		public static Touch[] touches { get { return (Touch[])m_touches.Clone(); } }
		public static int touchCount { get { return m_touches.Length; } }
		public static Touch GetTouch(int index) { return m_touches[index]; }
	}
}
