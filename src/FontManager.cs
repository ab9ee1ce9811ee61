/*
 * Holds two Font assets assigned in the Inspector and exposes them read-only.
 */
using UnityEngine;

public class FontManager : SingletonMonoBehaviour<FontManager>
{
    [SerializeField]
    Font m_portugal;

    [SerializeField]
    Font m_turkey;

    public Font portugal{ get { return m_portugal; } }
    public Font turkey{ get { return m_turkey; } }
}
