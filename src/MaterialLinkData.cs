using UnityEngine;

/// <summary>
/// 1월/3일
/// 재료로 인한 클릭 연결 데이터
/// </summary>
public class MaterialLinkData : MonoBehaviour
{
	/// <summary>
	/// 1월/3일
	/// 재료 인덱스
	/// </summary>
	public long m_materialIdx = 0;

	/// <summary>
	/// 1월/3일
	/// 재료 타입
	/// </summary>
	public string m_materialType = string.Empty;
}
