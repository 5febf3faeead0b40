// Stand-in for UnityEngine.EventSystems' EventSystem, AxisEventData, MoveDirection and EventTrigger (the Unity
// engine is not available here). The event system keeps the selected object; no input module drives it: the
// host presses an EventTrigger (pointer down and up).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public enum MoveDirection { Left, Up, Right, Down, None }

	public class AxisEventData
	{
		public MoveDirection moveDir = MoveDirection.None;
	}

	public class EventSystem : MonoBehaviour
	{
		// The enabled event system of the scene.
		public static EventSystem current { get; set; }

		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

		void OnEnable() { current = this; }

		void OnDisable()
		{
			if (current == this)
			{
				current = null;
			}
		}
	}

	public class BaseEventData { }

	public enum EventTriggerType { PointerDown, PointerUp }

	// Joins pointer events on its object to the listeners of its entries.
	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> delegates = new List<Entry>();

		public void OnPointerDown(BaseEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }

		public void OnPointerUp(BaseEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (Entry entry in delegates)
				if (entry.eventID == id) entry.callback.Invoke(eventData);
		}
	}
}
