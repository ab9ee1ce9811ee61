using UnityEngine;

/// <summary>
/// 12월/24일
/// 출석 정보
/// </summary>
public class AttendanceData : MonoBehaviour
{
	/// <summary>
	/// 12월/24일
	/// 출석 로그인 횟수
	/// </summary>
	public long m_attendanceLoginCount = 0;

	/// <summary>
	/// 12월/24일
	/// 보상 아이템 타입
	/// </summary>
	public string m_itemType = string.Empty;

	/// <summary>
	/// 12월/24일
	/// 보상 아이템 인덱스
	/// </summary>
	public long m_itemIdx = 0;
}
