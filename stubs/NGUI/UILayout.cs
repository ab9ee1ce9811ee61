// Stand-ins for NGUI's UIGrid, UIScrollView, UIWrapContent and UICenterOnChild: layout only, so no-ops.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public void Reposition() { }
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { }

	public void SetDragAmount(float x, float y, bool updateScrollbars) { }
}

public class UIWrapContent : MonoBehaviour
{
	public void SortAlphabetically() { }
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
}
