using UnityEngine;

public class UIMessageRequestData : MonoBehaviour
{
	/// <summary>
	/// 소식 인덱스
	/// </summary>
	public long m_messageIdx = 0;

	/// <summary>
	/// 보내는 사람 인덱스
	/// </summary>
	public long m_senderIdx = 0;

	/// <summary>
	/// 보내는 사람 이름
	/// </summary>
	public string m_senderName = string.Empty;

	/// <summary>
	/// 보내는 사람 이미지
	/// </summary>
	public string m_senderImg = string.Empty;

	/// <summary>
	/// 제목
	/// </summary>
	public string m_title = string.Empty;

	/// <summary>
	/// 메세지 내용
	/// </summary>
	public string m_message = string.Empty;

	/// <summary>
	/// 확인 여부
	/// </summary>
	public string m_read = string.Empty;

	/// <summary>
	/// 시간
	/// </summary>
	public long m_diffTime = 0;
}
