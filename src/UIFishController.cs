/*
 * Drives a child Animation through a one-state machine. On Awake it sets move_slow to loop and
 * enters Idle, which plays that clip on entry and on every update.
 */
using Zenderex.StateMachine;
using UnityEngine;

public class UIFishController : StateBehaviour {

    public enum States {
        Idle = 0,
    }

    Animation m_animation = null;

	void Awake () {
        m_animation = gameObject.GetComponentInChildren<Animation>();
        m_animation ["move_slow"].clip.wrapMode = WrapMode.Loop;

        Initialize<States> ();

        ChangeState (States.Idle);
	}

    private void Idle_Enter() {
        m_animation.Play("move_slow");
    }

    private void Idle_Update() {
        m_animation.Play ("move_slow");
    }
}
