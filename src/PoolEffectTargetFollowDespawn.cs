/*
 * Moves a pooled effect toward a target at a fixed speed and returns it to its PoolManager pool
 * once it gets within 0.01 units, or once the target is gone or inactive. Play must run first,
 * because it caches the particle system that despawning depends on.
 */
using UnityEngine;

public class PoolEffectTargetFollowDespawn : MonoBehaviour
{
    [SerializeField]
    private GameObject m_target = null;

    [SerializeField]
    private ParticleSystem m_rootParticleSystem = null;

    [SerializeField]
    private string m_uniqueName = string.Empty;

    [SerializeField]
    private float m_speed = 1f;

    public void Play(string uniqueName, GameObject target, float speed)
    {
        m_uniqueName = uniqueName;
        m_target = target;
        m_rootParticleSystem = gameObject.GetComponentInChildren<ParticleSystem>();
        m_speed = speed;
    }

    void Update()
    {
        if (m_target == null || !m_target.activeSelf || Vector3.Distance(transform.position, m_target.transform.position) < 0.01f)
        {
            // Without a cached particle system, the object is never returned to the pool and just
            // stays where it is.
            if (m_rootParticleSystem != null) 
            {
                SingletonMonoBehaviour<PoolManager>.Instance.DespwanGameObject(m_uniqueName, gameObject);
                // Clearing the target stops further movement until the next Play.
                m_target = null;
            }
        }
        else
        {
            // For example, speed 2 at deltaTime 0.016 gives 0.032 units per frame; MoveTowards
            // never overshoots the target.
            float step = Time.deltaTime * m_speed;
            transform.position = Vector3.MoveTowards(transform.position, m_target.transform.position, step);
        }
    }
}
