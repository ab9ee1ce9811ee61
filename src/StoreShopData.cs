/*
 * Holds one store index on a game object, starting at -1.
 */
using Zenderex.Network;
using UnityEngine;

public class StoreShopData : MonoBehaviour
{
    public long m_storeIdx = -1;
}
