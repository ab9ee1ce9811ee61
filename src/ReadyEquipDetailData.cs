using UnityEngine;

// 전투 화면(READY 씬)에서 장비창에 대한 단일 장비에 대한 오브젝트 컴포넌트로 추가될 상세 데이터
public class ReadyEquipDetailData : MonoBehaviour
{
    public long m_userItemIdx = 0;

	public long m_itemIdx = 0;

	public long m_itemCount = 0;

	public string m_itemType = string.Empty;

    /// <summary>
    /// Read together with m_itemPriceType, which says which currency this price is in.
    /// </summary>
    public long m_itemPrice = 0;	// 이 상품의 해제 가격

    public string m_itemPriceType = string.Empty;	// 해제 비용 타입
}
