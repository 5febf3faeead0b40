// Stand-in for UnityEngine.EventSystems' EventSystem, AxisEventData and MoveDirection (the Unity engine
// is not available here). The event system keeps the selected object; no input module drives it.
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
}
