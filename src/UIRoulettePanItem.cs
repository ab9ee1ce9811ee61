/*
 * Holds a wheel slot's integer id, which subclasses can override to react to changes.
 */
using UnityEngine;

public class UIRoulettePanItem : MonoBehaviour {
    private int m_id = 0;
    public virtual int id
    {
        get { return m_id; }
        set { m_id = value; }
    }
}
