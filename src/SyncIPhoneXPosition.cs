/*
 * Holds public offset, anchor offsets and scale values; defines no behavior.
 */
using UnityEngine;

public class SyncIPhoneXPosition : MonoBehaviour
{
	public Vector3 m_offset = Vector3.zero;

	public float m_anchorBottomOffset;
	public float m_anchorTopOffset;
	public float m_scale;
}
