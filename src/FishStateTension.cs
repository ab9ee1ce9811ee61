using UnityEngine;

/// <summary>
/// Tension behaviour for one fighting state: how fast tension rises and falls, and whether a rise
/// shakes. The private fields are serialized so entries can be edited in the inspector.
/// </summary>
[System.Serializable]
/// <summary>
/// 물고기 마다 텐션 특성 정의.
/// </summary>
public class FishStateTension
{
    /// <summary>
    /// Fish state.
    /// </summary>
    [SerializeField]
    private FishController.States m_fishState;

    /// <summary>
    /// Tension up speed.
    /// </summary>
    [SerializeField]
    private float m_tensionUpSpeed;

    /// <summary>
    /// Tension down speed.
    /// </summary>
    [SerializeField]
    private float m_tensionDownSpeed;

    /// <summary>
    /// Tension up shake.
    /// </summary>
    [SerializeField]
    private bool m_tensionUpShake;

    /// <summary>
    /// Gets or sets the state of the fish.
    /// </summary>
    /// <value>The state of the fish.</value>
    public FishController.States FishState
    {
        // The state this entry applies to. Only fighting moods are meaningful here.
        get
        {
            return m_fishState;
        }
        set
        {
            m_fishState = value;
        }
    }

    /// <summary>
    /// Gets or sets the tension up speed.
    /// </summary>
    /// <value>The tension up speed.</value>
    public float TensionUpSpeed
    {
        get
        {
            return m_tensionUpSpeed;
        }
        set
        {
            m_tensionUpSpeed = value;
        }
    }

    /// <summary>
    /// Gets or sets the tension down speed.
    /// </summary>
    /// <value>The tension down speed.</value>
    public float TensionDownSpeed
    {
        get
        {
            return m_tensionDownSpeed;
        }
        set
        {
            m_tensionDownSpeed = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="FishStateTension"/> tension up shake.
    /// </summary>
    /// <value><c>true</c> if tension up shake; otherwise, <c>false</c>.</value>
    public bool TensionUpShake
    {
        get
        {
            return m_tensionUpShake;
        }
        set
        {
            m_tensionUpShake = value;
        }
    }
}
