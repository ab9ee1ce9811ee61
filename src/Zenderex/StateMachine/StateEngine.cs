/*
 * Maps each value of an enum to up to four methods of its owner, found by reflection, and runs
 * them. ChangeState calls the old state's Exit and then the new state's Enter. The engine's own
 * Update and LateUpdate call the current state's handlers each frame. Initialize must run first,
 * or ChangeState throws. An Enter coroutine runs on the owner and is stopped at the next change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Zenderex.StateMachine
{
	/// <summary>
	/// Runs the states of one behaviour. Its methods named &lt;State&gt;_Enter, _Exit, _Update and
	/// _LateUpdate are found by name; Enter may be a coroutine.
	/// Added beside the behaviour, so the behaviour keeps its own Update.
	/// </summary>
	public class StateEngine : MonoBehaviour
	{
		public event Action<Enum> Changed;

		private MonoBehaviour m_owner;
		private Dictionary<Enum, StateMapping> m_stateLookup;
		private StateMapping m_currentState;
		/// <summary>
		/// The current state's running Enter coroutine, or null when there is none.
		/// </summary>
		private Coroutine m_enterRoutine;

		public static void DoNothing()
		{
		}

		public static IEnumerator DoNothingCoroutine()
		{
			yield break;
		}

		public void Initialize<T>(MonoBehaviour owner)
		{
			m_owner = owner;
			m_stateLookup = new Dictionary<Enum, StateMapping>();
			Dictionary<string, StateMapping> byName = new Dictionary<string, StateMapping>();
			// Every value of T gets a mapping even when it has no methods, so ChangeState accepts
			// any value of T.
			foreach (Enum value in Enum.GetValues(typeof(T)))
			{
				StateMapping mapping = new StateMapping(value);
				m_stateLookup.Add(value, mapping);
				byName[value.ToString()] = mapping;
			}

			// Includes non-public methods declared on the owner's runtime type.
			MethodInfo[] methods = owner.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			foreach (MethodInfo method in methods)
			{
				// Splits at the last underscore, so a state name may contain underscores:
				// Idle_Wait_Enter maps to state Idle_Wait and handler Enter. A name with no
				// underscore, or one that starts with its only underscore, is skipped.
				int separator = method.Name.LastIndexOf('_');
				StateMapping mapping;
				if (separator <= 0 || method.GetParameters().Length != 0 || !byName.TryGetValue(method.Name.Substring(0, separator), out mapping))
				{
					continue;
				}

				// Any other suffix is ignored.
				switch (method.Name.Substring(separator + 1))
				{
					case "Enter":
						mapping.Enter = CreateRoutine(method);
						break;
					case "Exit":
						mapping.Exit = CreateRoutine(method);
						break;
					case "Update":
						mapping.Update = CreateAction(method);
						break;
					case "LateUpdate":
						mapping.LateUpdate = CreateAction(method);
						break;
				}
			}
		}

		private Action CreateAction(MethodInfo method)
		{
			return (Action)Delegate.CreateDelegate(typeof(Action), m_owner, method);
		}

		private Func<IEnumerator> CreateRoutine(MethodInfo method)
		{
			if (method.ReturnType == typeof(IEnumerator))
			{
				return (Func<IEnumerator>)Delegate.CreateDelegate(typeof(Func<IEnumerator>), m_owner, method);
			}
			Action action = CreateAction(method);
			// A void Enter or Exit returns null, which Enter takes as no coroutine to start.
			return () => { action(); return null; };
		}

		/// <summary>
		/// Stops the running Enter coroutine, runs Exit of the current state, then Enter of the new
		/// one. The same state may be entered again. Changed fires before Enter.
		/// </summary>
		public void ChangeState(Enum newState)
		{
			StateMapping nextState;
			if (m_stateLookup == null || !m_stateLookup.TryGetValue(newState, out nextState))
			{
				throw new ArgumentException("No state " + newState);
			}

			// Stopped first so that the old state's half-run Enter cannot keep running into the
			// new state.
			if (m_enterRoutine != null)
			{
				m_owner.StopCoroutine(m_enterRoutine);
				m_enterRoutine = null;
			}

			StateMapping lastState = m_currentState;
			// Switched before Exit runs, so GetState already reports the new state inside the old
			// state's Exit.
			m_currentState = nextState;
			if (lastState != null)
			{
				lastState.Exit();
			}
			Enter(nextState);
		}

		private void Enter(StateMapping nextState)
		{
			if (Changed != null)
			{
				Changed(nextState.state);
			}
			IEnumerator enter = nextState.Enter();
			if (enter != null)
			{
				Coroutine routine = m_owner.StartCoroutine(enter);
				// Recorded only while nextState is still current. If Enter changed state before
				// its first yield, the newer state's routine stays recorded.
				if (m_currentState == nextState)
				{
					m_enterRoutine = routine;
				}
			}
		}

		public Enum GetState()
		{
			return m_currentState != null ? m_currentState.state : null;
		}

		private void Update()
		{
			// Handlers pause while the owner component is disabled, even though this engine keeps
			// running.
			if (m_currentState != null && m_owner.enabled)
			{
				m_currentState.Update();
			}
		}

		private void LateUpdate()
		{
			if (m_currentState != null && m_owner.enabled)
			{
				m_currentState.LateUpdate();
			}
		}
	}
}
