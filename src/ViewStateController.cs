/*
 * Gives a ViewController the StateEngine wiring. Initialize must run before ChangeState, which
 * uses StateMachine without a check, while GetState gives null until then.
 */
using System;
using UnityEngine;
using Zenderex.StateMachine;

/// <summary>
/// A ViewController driven by states, as StateBehaviour is.
/// </summary>
public class ViewStateController : ViewController
{
    public StateEngine StateMachine;

    protected void Initialize<T>()
    {
        StateMachine = gameObject.AddComponent<StateEngine>();
        StateMachine.Initialize<T>(this);
    }

    public void ChangeState(Enum newState)
    {
        StateMachine.ChangeState(newState);
    }

    public dynamic GetState()
    {
        return StateMachine != null ? StateMachine.GetState() : null;
    }
}
