using UnityEngine;

/// <summary>
/// 12월/23일
/// 특별 이벤트 상품 정보
/// </summary>
public class EventPackageData : MonoBehaviour
{
	/// <summary>
	/// 12월/23일
	/// 테이블 상점 인덱스
	/// </summary>
	public long m_storeTableIdx = 0;

	/// <summary>
	/// 12월/23일
	/// 특별 이벤트 상품 인덱스
	/// </summary>
	public long m_packageIdx = 0;
}
