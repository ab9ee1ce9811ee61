/*
 * Holds a fish book index and grade on a game object.
 */
using UnityEngine;

public class UIFishBookRewardData : MonoBehaviour
{
    public long m_fishBookIdx = 0;

	public long m_grade = 0;
}
