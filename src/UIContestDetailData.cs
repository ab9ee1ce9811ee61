/*
 * Holds a contest group's details as plain fields on a game object.
 */
using UnityEngine;

public class UIContestDetailData : MonoBehaviour
{

    public string m_groupType = string.Empty;
	public long m_contestIdx = 0;
	public long m_contestGroupIdx = 0;
	public long m_targetFishIdx = 0;
	public long m_minLevel = 0;
	public long m_maxLevel = 0;
    /// <summary>
    /// Times stay strings, empty until assigned.
    /// </summary>
    public string m_startTime = string.Empty;
    public string m_endTime = string.Empty;
    public long m_weeklyType = 0;
}
