using UnityEngine;

// 전투 화면(READY 씬)에서 장비창에 대한 단일 장비에 대한 오브젝트 컴포넌트로 추가될 데이터
public class ReadyEquipData : MonoBehaviour
{
    public long m_userItemIdx = 0;

    public long m_itemIdx = 0;

    public long m_itemCount = 0;

    public string m_itemType = string.Empty;

    /// <summary>
    /// Kept as a Global.ItemType value, separate from the string m_itemType.
    /// </summary>
    public Global.ItemType m_itemState;
}
