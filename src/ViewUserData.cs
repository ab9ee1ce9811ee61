/*
 * Component carrying an integer tag and a string-keyed object dictionary; both accessors are
 * private, so only this class can reach them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ViewUserData : MonoBehaviour
{
    //============================================================//
    // Inner
    //============================================================//
    [SerializeField]
    private int m_tag = 0;

    /// <summary>
    /// Unity does not serialize Dictionary fields, so despite SerializeField the contents are
    /// neither saved with the object nor shown in the Inspector.
    /// </summary>
    [SerializeField]
    private Dictionary<string, object> m_objectDic = new Dictionary<string, object>();

    //============================================================//
    // Getter Setter
    //============================================================//
    int Tag { get { return m_tag; } set { m_tag = value; } }
    Dictionary<string, object> Object { get { return m_objectDic; } set { m_objectDic = value; } }

}
