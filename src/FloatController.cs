using UnityEngine;

/// <summary>
/// The float on the end of the line: it rides the line end, bobs gently once it rests on the
/// water, and is pulled under while a fish bites.
/// </summary>
public class FloatController : MonoBehaviour
{
    private enum FloatState
    {
        Follow,
        Ready,
        Hook,
    }

    private const float READY_BOB_HEIGHT = 0.03f;
    private const float READY_BOB_SPEED = 2.0f;
    private const float HOOK_DEPTH = 0.2f;
    private const float HOOK_BOB_HEIGHT = 0.08f;
    private const float HOOK_BOB_SPEED = 12.0f;

    private Transform m_fishLineEnd;
    private FloatState m_floatState = FloatState.Follow;
    private float m_elapsedTime = 0.0f;

    /// <summary>
    /// Takes the game root or the PvP game root; neither is needed after the float is attached.
    /// </summary>
    public void Create(ViewController gameRootViewController, Transform fishLineEnd)
    {
        m_fishLineEnd = fishLineEnd;
        m_floatState = FloatState.Follow;
        transform.position = fishLineEnd.position;
    }

    public void ReadyEvent()
    {
        m_floatState = FloatState.Ready;
        m_elapsedTime = 0.0f;
    }

    public void HookStartEvent()
    {
        m_floatState = FloatState.Hook;
        m_elapsedTime = 0.0f;
    }

    void LateUpdate()
    {
        if (m_fishLineEnd == null)
        {
            return;
        }

        m_elapsedTime += Time.deltaTime;

        Vector3 offset = Vector3.zero;
        if (m_floatState == FloatState.Ready)
        {
            offset = Vector3.up * (READY_BOB_HEIGHT * Mathf.Sin(m_elapsedTime * READY_BOB_SPEED));
        }
        else if (m_floatState == FloatState.Hook)
        {
            offset = Vector3.down * (HOOK_DEPTH + HOOK_BOB_HEIGHT * Mathf.Sin(m_elapsedTime * HOOK_BOB_SPEED));
        }

        transform.position = m_fishLineEnd.position + offset;
    }
}
