/*
 * Holds one gift's index and item details on a game object.
 */
using UnityEngine;

public class UIMessageGiftData : MonoBehaviour
{
    public long m_giftIdx = 0;

    public string m_itemType = string.Empty;

    public long m_itemIdx = 0;

    public long m_itemCount = 0;

    public string m_itemName = string.Empty;
}
