// Stand-in for NGUI's UIButtonColor: the button base that keeps its visual state.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public State state = State.Normal;

	public virtual void SetState(State state, bool instant)
	{
		this.state = state;
	}
}
