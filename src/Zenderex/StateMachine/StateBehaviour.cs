using System;
using UnityEngine;

namespace Zenderex.StateMachine
{
	/// <summary>
	/// A behaviour driven by the states of the enum given to Initialize. GetState is dynamic so
	/// callers can compare it with, or assign it to, their own enum directly.
	/// </summary>
	public class StateBehaviour : MonoBehaviour
	{
		public StateEngine stateMachine;

		protected void Initialize<T>()
		{
			stateMachine = gameObject.AddComponent<StateEngine>();
			stateMachine.Initialize<T>(this);
		}

		public void ChangeState(Enum newState)
		{
			stateMachine.ChangeState(newState);
		}

		public dynamic GetState()
		{
			return stateMachine != null ? stateMachine.GetState() : null;
		}
	}
}
