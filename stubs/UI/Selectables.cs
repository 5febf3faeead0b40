// Stand-in for UnityEngine.UI's Selectable, Navigation, Button and Toggle (the Unity engine is not
// available here). A button's onClick is invoked by whoever presses it (a host or a test); a toggle raises
// onValueChanged when isOn changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	[Serializable]
	public struct Navigation
	{
		public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }

		public Mode mode;
		public Selectable selectOnUp;
		public Selectable selectOnLeft;
		public Selectable selectOnRight;
	}

	public class Selectable : MonoBehaviour
	{
		public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();
		private bool m_IsOn = true;

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
