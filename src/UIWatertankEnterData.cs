/*
 * Holds one fish entry's user fish, grade and map indices, along with grade, size and flow time.
 */
using UnityEngine;

public class UIWatertankEnterData : MonoBehaviour 
{
	public long m_userFishIdx = 0;
	public long m_fishGradeIdx = 0;
	public long m_fishIdx = 0;
	public long m_grade = 0;
	public long m_size = 0;
	public long m_mapIdx = 0;
	public long m_flowTime = 0;
}
