using UnityEngine;

/// <summary>
/// The fishing line from the rod tip to its end (float or fish mouth), simulated as a verlet rope
/// of particles pinned at both ends. The end is its own object, moved by the cast here and by the
/// fish during the fight.
/// </summary>
public class FishLineController : MonoBehaviour
{
    private enum LineState
    {
        Hang,
        Fly,
        Float,
        Fight,
    }

    private const int PARTICLE_COUNT = 12;
    private const float FLY_TIME = 1.0f;
    private const float FLY_HEIGHT = 3.0f;
    private const float HANG_LENGTH = 0.5f;
    private const float FLOAT_SLACK = 1.05f;
    private const float MIN_SPAN = 0.1f;
    /// <summary>
    /// Stiffness times frame time; the composite scales each relaxation pass by the frame time, so
    /// the stiffness set each frame is this divided by it.
    /// </summary>
    private const float RELAX_RATE = 15.0f;

    private TackleController m_tackleController;
    private Transform m_start;
    private Vector3 m_startPosition;
    private Transform m_castingPosition;
    private Transform m_end;
    private int m_length;

    private LineState m_lineState = LineState.Hang;
    private float m_flyElapsedTime = 0.0f;
    private Vector3 m_flyFrom;

    private VerletComposite m_rope;
    private PinConstraint m_startPin;
    private PinConstraint m_endPin;

    /// <summary>
    /// Follows the rod tip until set; setting it detaches the line from the rod.
    /// </summary>
    public Vector3 StartPosition
    {
        get
        {
            return m_start != null ? m_start.position : m_startPosition;
        }
        set
        {
            m_start = null;
            m_startPosition = value;
        }
    }

    /// <summary>
    /// Line length in metres, from the equipped line's table row.
    /// </summary>
    public int Length
    {
        get { return m_length; }
    }

    public Transform GetEnd()
    {
        return m_end;
    }

    public void Create(TackleController tackleController, Transform start, int length, Transform castingPosition)
    {
        m_tackleController = tackleController;
        m_start = start;
        m_length = length;
        m_castingPosition = castingPosition;

        m_end = new GameObject("FishLineEnd").transform;
        m_end.position = StartPosition + Vector3.down * HANG_LENGTH;

        m_rope = new VerletComposite();
        m_rope.Gravity = new Vector3(0f, -0.5f, 0f);
        for (int i = 0; i < PARTICLE_COUNT; i++)
        {
            float t = (float)i / (PARTICLE_COUNT - 1);
            m_rope.particles.Add(new VerletParticle(Vector3.Lerp(StartPosition, m_end.position, t)));
        }
        for (int i = 0; i < PARTICLE_COUNT - 1; i++)
        {
            m_rope.constraints.Add(new DistanceConstraint(m_rope.particles[i], m_rope.particles[i + 1], 1.0f, 0.0f));
        }
        m_startPin = new PinConstraint(m_rope.particles[0]);
        m_endPin = new PinConstraint(m_rope.particles[PARTICLE_COUNT - 1]);
        m_rope.constraints.Add(m_startPin);
        m_rope.constraints.Add(m_endPin);
    }

    public void ThrowStartEvent()
    {
        m_flyFrom = m_end.position;
        m_flyElapsedTime = 0.0f;
        m_lineState = LineState.Fly;
    }

    public void FightingStartEvent()
    {
        m_lineState = LineState.Fight;
    }

    public void LandingEvent()
    {
        m_lineState = LineState.Fight;
    }

    public void ResultFailEvent()
    {
        m_lineState = LineState.Hang;
    }

    public void PvpResultLoseEvent()
    {
        m_lineState = LineState.Hang;
    }

    void Update()
    {
        if (m_end == null)
        {
            return;
        }

        if (m_lineState == LineState.Hang)
        {
            m_end.position = StartPosition + Vector3.down * HANG_LENGTH;
        }
        else if (m_lineState == LineState.Fly)
        {
            // The end arcs from the rod tip to the casting point, peaking FLY_HEIGHT above the
            // straight path halfway through.
            m_flyElapsedTime += Time.deltaTime;
            float t = Mathf.Clamp01(m_flyElapsedTime / FLY_TIME);
            m_end.position = Vector3.Lerp(m_flyFrom, m_castingPosition.position, t) + Vector3.up * (FLY_HEIGHT * 4.0f * t * (1.0f - t));

            if (t >= 1.0f)
            {
                m_lineState = LineState.Float;
                m_tackleController.FlyEndFishLineEvent(m_end);
            }
        }
    }

    void LateUpdate()
    {
        if (m_rope == null || m_end == null || Time.deltaTime <= 0.0f)
        {
            return;
        }

        // The rope is taut except while the float rests on the water, where it sags a little. A
        // zero span would let particles meet, and DistanceConstraint divides by their distance.
        float span = Mathf.Max(Vector3.Distance(StartPosition, m_end.position), MIN_SPAN);
        if (m_lineState == LineState.Float)
        {
            span *= FLOAT_SLACK;
        }
        // DistanceConstraint rests at the square of its distance.
        float segment = Mathf.Sqrt(span / (PARTICLE_COUNT - 1));
        for (int i = 0; i < PARTICLE_COUNT - 1; i++)
        {
            ((DistanceConstraint)m_rope.constraints[i]).distance = segment;
        }

        m_startPin.pos = StartPosition;
        m_endPin.pos = m_end.position;
        m_rope.SetStiffness(RELAX_RATE / Time.deltaTime);
        m_rope.ForceUpdate(Time.deltaTime);
    }

    void OnDestroy()
    {
        if (m_end != null)
        {
            Destroy(m_end.gameObject);
        }
    }
}
