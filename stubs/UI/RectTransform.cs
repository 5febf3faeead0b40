// Stand-in for UnityEngine's RectTransform (the Unity engine is not available here). Plain model: the
// rect's size follows the anchors within the parent's rect (the screen for a rect with no parent
// rect) plus sizeDelta; its pivot sits at the transform's position.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		public Rect rect
		{
			get
			{
				Transform parent = transform.parent;
				RectTransform parentRect = parent != null ? parent.GetComponent<RectTransform>() : null;
				Vector2 parentSize = parentRect != null ? new Vector2(parentRect.rect.width, parentRect.rect.height) : new Vector2(Screen.width, Screen.height);
				float width = parentSize.x * (anchorMax.x - anchorMin.x) + sizeDelta.x;
				float height = parentSize.y * (anchorMax.y - anchorMin.y) + sizeDelta.y;
				return new Rect(-pivot.x * width, -pivot.y * height, width, height);
			}
		}

		// Bottom left, top left, top right, bottom right, in world space.
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			fourCornersArray[0] = transform.TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
			fourCornersArray[1] = transform.TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
			fourCornersArray[2] = transform.TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
			fourCornersArray[3] = transform.TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
		}
	}
}
