using UnityEngine;

/// <summary>
/// Ground bait (chum) thrown from its dummy to the casting point; on landing it reports to the
/// game root, which ignores the report outside ThrowBaitShoot.
/// </summary>
public class GroundBaitController : MonoBehaviour
{
    private const float FLY_TIME = 0.8f;
    private const float FLY_HEIGHT = 2.0f;

    private GameRootViewController m_gameRootViewController;
    private Vector3 m_flyFrom;
    private Transform m_castingPosition;
    private float m_flyElapsedTime = 0.0f;
    private bool m_isFlying = false;

    public void Create(GameRootViewController gameRootViewController, Transform groundBaitPosition, Transform castingPosition)
    {
        m_gameRootViewController = gameRootViewController;
        m_castingPosition = castingPosition;
        m_flyFrom = groundBaitPosition.position;
        transform.position = m_flyFrom;

        m_flyElapsedTime = 0.0f;
        m_isFlying = true;
    }

    void Update()
    {
        if (m_isFlying == false)
        {
            return;
        }

        m_flyElapsedTime += Time.deltaTime;
        float t = Mathf.Clamp01(m_flyElapsedTime / FLY_TIME);
        transform.position = Vector3.Lerp(m_flyFrom, m_castingPosition.position, t) + Vector3.up * (FLY_HEIGHT * 4.0f * t * (1.0f - t));

        if (t >= 1.0f)
        {
            m_isFlying = false;
            m_gameRootViewController.GroundBaitFlyEndEvent();
        }
    }
}
