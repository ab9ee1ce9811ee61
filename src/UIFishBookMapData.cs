/*
 * Holds a map index and fish count on a game object.
 */
using UnityEngine;

public class UIFishBookMapData : MonoBehaviour
{
    public long m_mapIdx = 0;

    public long m_fishCount = 0;
}
