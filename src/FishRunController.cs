/*
 * Plays a double-speed looping swim and keeps a pooled bubble effect on the UI layer following the
 * fish. The effect is spawned when the Idle state is entered, moved to the fish's position each
 * update, and despawned when the object is disabled.
 */
using UnityEngine;

/// <summary>
/// Fish run controller.
/// </summary>
public class FishRunController : Zenderex.StateMachine.StateBehaviour {
    /// <summary>
    /// States.
    /// </summary>
    public enum States
    {
        Idle,
    };

    private Animation m_animation;
    private GameObject m_bubbleEffect;

    void Awake()
    {
        m_animation = gameObject.GetComponentInChildren<Animation>();
        m_animation["move_slow"].clip.wrapMode = WrapMode.Loop;

        Initialize<States>();
        ChangeState(States.Idle);
    }

    private void Idle_Enter()
    {
        m_animation["move_slow"].speed = 2.0f;
        m_animation.Play("move_slow");

        m_bubbleEffect = SingletonMonoBehaviour<ResourceManager>.Instance.
            SpawnPoolEffect("fish_run_bubble", transform.position, Quaternion.identity, true);

        // Also set on the root, though GetComponentsInChildren below includes the root as well.
        m_bubbleEffect.layer = LayerMask.NameToLayer("UI");
        var transformList = m_bubbleEffect.GetComponentsInChildren<Transform>();

        for(int i=0;i<=transformList.Length-1;++i)
            transformList[i].gameObject.layer = LayerMask.NameToLayer("UI");
    }

    private void Idle_Update()
    {
        if(m_bubbleEffect != null)
            m_bubbleEffect.transform.position = transform.position;
    }

    private void OnDisable()
    {
        if(m_bubbleEffect != null)
        {
            SingletonMonoBehaviour<ResourceManager>.Instance.DespawnPoolEffect("fish_run_bubble", m_bubbleEffect);
            // Clearing the field stops a later disable from despawning the same effect twice.
            m_bubbleEffect = null;
        }
    }
}
