using UnityEngine;
using Zenderex.Network;

/// <summary>
/// 상점 아이템 상세정보
/// </summary>
public class UIItemShopDetailData : MonoBehaviour
{
    /// <summary>
    /// 상점 참조 인덱스
    /// </summary>
    public long m_shopIdx = 0;

    /// <summary>
    /// 아이템 참조 인덱스
    /// </summary>
    public long m_itemIdx = 0;

    /// <summary>
    /// 아이템 개수
    /// </summary>
    public long m_itemCount = 0;

    /// <summary>
    /// 아이템 타입
    /// </summary>
    public string m_itemType = string.Empty;

    /// <summary>
    /// 가격
    /// </summary>
    public long m_price = 0;

    /// <summary>
    /// 가격 종류
    /// </summary>
    public string m_priceType = string.Empty;

    /// <summary>
    /// 할인 가격
    /// </summary>
    public long m_salePoint = 0;

    /// <summary>
    /// 할인 이후 최종 가격
    /// </summary>
    public long m_salePrice = 0;

    /// <summary>
    /// 상점에서 아이템 구입 제한 레벨
    /// </summary>
    public long m_limitLevel = 0;

    /// <summary>
    /// 상점에서 아이템을 구입시 VIP 체크 여부
    /// </summary>
    public bool m_checkVip = false;

    /// <summary>
    /// 상점에서 아이템 구입 제한 VIP 레벨
    /// </summary>
    public long m_limitVipLevel = 0;
}
