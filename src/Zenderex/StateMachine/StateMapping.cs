/*
 * Bundles one state's callbacks for a state machine, tying an enum value to enter and exit
 * coroutines and to per-frame hooks. Every callback starts as a StateEngine DoNothing member
 * rather than null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenderex.StateMachine
{
	public class StateMapping
	{
		// Public interface
		public StateMapping(Enum state)
		{
			this.state = state;
		}
		
		// === User supplied callbacks ===
		public Func<System.Collections.IEnumerator> Enter = StateEngine.DoNothingCoroutine;
		public Func<System.Collections.IEnumerator> Exit = StateEngine.DoNothingCoroutine;
		public Action Finally = StateEngine.DoNothing;
		public Action Update = StateEngine.DoNothing;
		public Action LateUpdate = StateEngine.DoNothing;
		public Action FixedUpdate = StateEngine.DoNothing;
		
		/// <summary>
		/// Typed as Enum, so values from any enum type can label a state.
		/// </summary>
		public Enum state;
	}
}
