using UnityEngine;

/// <summary>
/// Fish random.
/// </summary>
public struct FishRandom
{
    public FishController.States m_state;

    /// <summary>
    /// A relative weight, not a true percent. Entries need not sum to 100.
    /// </summary>
    public int m_percent;

    public FishRandom(FishController.States state, int percent)
    {
        m_state = state;
        m_percent = percent;
    }
}

/// <summary>
/// Fish random state.
/// </summary>
public struct FishRandomState
{
    /// <summary>
    /// An HP ratio band (0 to 1) plus a hit count that select this set of weights.
    /// </summary>
    public float m_minCheckHp;

    public float m_maxCheckHp;

    public long m_damageCount;

    public FishRandom[] m_randomParams;

    // Initializes a new instance of the <see cref="FishRandomState"/> struct.
    public FishRandomState(float maxCheckHp, float minCheckHp, long damageCount, params FishRandom[] args)
    {
        // The constructor takes the max before the min.
        m_minCheckHp = minCheckHp;
        m_maxCheckHp = maxCheckHp;
        m_damageCount = damageCount;
        m_randomParams = args;
    }
    
    /// <summary>
    /// Randoms the next state.
    /// </summary>
    /// <returns>The next state.</returns>
    public FishController.States RandomNextState()
    {
        // Weighted pick. With weights 60, 30 and 10 the roll is 0 to 99: 0–59 gives the first,
        // 60–89 the second, 90–99 the third.
        int totalValue = 0;

        for (int i = 0; i < m_randomParams.Length; ++i)
            totalValue += m_randomParams[i].m_percent;

        // With no entries or all-zero weights the roll is 0, nothing exceeds it, and Run is
        // returned.
        int randomValue = UnityEngine.Random.Range(0, totalValue);
        int c = 0;

        for (int i = 0; i < m_randomParams.Length; ++i)
        {
            c += m_randomParams[i].m_percent;

            if (c > randomValue)
                return m_randomParams[i].m_state;
        }

        // Default
        return FishController.States.Run;
    }
}

/// <summary>
/// Fish state change ret.
/// </summary>
public struct FishStateChangeRet
{
    public FishController.States m_nextState;

    /// <summary>
    /// Band ceiling that FishController compares to reset its hit count.
    /// </summary>
    public float m_maxCheckHp;

    public FishStateChangeRet(FishController.States nextState, float maxCheckHp)
    {
        m_nextState = nextState;
        m_maxCheckHp = maxCheckHp;
    }
}
