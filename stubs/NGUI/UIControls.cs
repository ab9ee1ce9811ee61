// Stand-ins for NGUI's UIToggle, UIInput, UIRoot and UICamera: they keep the values set on them.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool value;
}

public class UIInput : MonoBehaviour
{
	public string value = "";
}

public class UIRoot : MonoBehaviour
{
	public bool fitWidth;
	public bool fitHeight;
}

public class UICamera : MonoBehaviour
{
	public static Vector3 lastWorldPosition;
	public static Vector2 lastEventPosition;
}
