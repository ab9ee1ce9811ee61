/*
 * Turns this object toward m_target in each LateUpdate, either instantly or by a damped Slerp that
 * moves Time.deltaTime times m_damping of the way per frame. When the object is within 12 units,
 * the smoothed path pins pitch to the previous frame's X angle, which starts at 10 degrees.
 */
using UnityEngine;

internal class SmoothLookAt : MonoBehaviour
{
	public Transform m_target;

	public float m_damping = 6f;

	public bool m_smooth = true;

	private float m_cachedAngleX = 10f;

	private void LateUpdate()
	{
		if (!(m_target != null))
		{
			return;
		}
		if (m_smooth)
		{
			Vector3 vector = m_target.position - base.transform.position;
			float distance = vector.magnitude;
			// Rotation is skipped when the object is almost on the target, so LookRotation never
			// gets a near-zero vector.
			if (distance > 0.001f)
			{
				Quaternion to = Quaternion.LookRotation(vector);
				base.transform.rotation = Quaternion.Slerp(base.transform.rotation, to, Time.deltaTime * m_damping);
			}
			if (Vector3.Distance(base.transform.position, m_target.position) < 12f)
			{
				base.transform.eulerAngles = new Vector3(m_cachedAngleX, base.transform.eulerAngles.y, base.transform.eulerAngles.z);
			}
			m_cachedAngleX = base.transform.eulerAngles.x;
		}
		else
		{
			base.transform.LookAt(m_target.position);
		}
	}
}
