/*
 * Hides a non-looping pooled effect once its particles have finished. Deactivating it is what
 * returns it to PoolManager, because the pool reuses any inactive instance.
 */
using UnityEngine;

public class PoolEffectDespawn : MonoBehaviour
{
    [SerializeField]
    private bool m_loop = false;

    [SerializeField]
    private ParticleSystem m_rootParticleSystem = null;

    [SerializeField]
    private string m_uniqueName = string.Empty;
 

    public void Play(string uniqueName, bool loop = false)
    {
        m_uniqueName = uniqueName;
        m_loop = loop;
        m_rootParticleSystem = gameObject.GetComponentInChildren<ParticleSystem>();
    }

    void Update()
    {
        if(m_loop == false && m_rootParticleSystem != null)
        {
            // IsAlive(true) also checks child systems, so the object stays active until every
            // nested emitter has finished.
            if(m_rootParticleSystem.IsAlive(true) == false)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
