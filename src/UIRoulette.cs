/*
 * Base roulette view that passes item ids and spin requests straight to its wheel component.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIRoulette : MonoBehaviour {
    public UIRoulettePan m_pan;

    public virtual void initialize(List<int> itemIds)
    {
        m_pan.initialize(itemIds);
    }

    protected void run(int stopItemId, Action stopCallback)
    {
        m_pan.run(stopItemId, stopCallback);
    }
}
