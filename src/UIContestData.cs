using UnityEngine;

/// <summary>
/// Component holding only a contest index.
/// </summary>
public class UIContestData : MonoBehaviour
{
	// 대회 인덱스
	public long m_contestIdx = 0;
}
