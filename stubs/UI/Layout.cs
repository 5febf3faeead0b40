// Stand-in for UnityEngine.UI's LayoutElement and LayoutUtility (the Unity engine is not available here).
// No layout groups: an element's preferred size is its LayoutElement's, else its Text's, else 0.
namespace UnityEngine.UI
{
	public class LayoutElement : MonoBehaviour
	{
		// -1: not set.
		public float preferredWidth = -1f;
		public float preferredHeight = -1f;
		public float flexibleHeight = -1f;
	}

	public static class LayoutUtility
	{
		// axis 0: width, 1: height.
		public static float GetPreferredSize(RectTransform rect, int axis)
		{
			LayoutElement element = rect.GetComponent<LayoutElement>();
			if (element != null && element.enabled)
			{
				float preferred = axis == 0 ? element.preferredWidth : element.preferredHeight;
				if (preferred >= 0f)
				{
					return preferred;
				}
			}
			Text text = rect.GetComponent<Text>();
			if (text != null && text.enabled)
			{
				return axis == 0 ? text.preferredWidth : text.preferredHeight;
			}
			return 0f;
		}
	}
}
