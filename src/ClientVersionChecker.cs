using System;
using UnityEngine;

/// <summary>
/// Checks the client version before login. The virtual server has no version to compare, so the
/// check passes at once.
/// </summary>
public class ClientVersionChecker : MonoBehaviour
{
    public void check(Action onPassed)
    {
        if (onPassed != null)
        {
            onPassed();
        }
    }
}
