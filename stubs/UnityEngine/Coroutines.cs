// Stands in for Unity's coroutine types: Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Only isDone is offered; Unity's AsyncOperation also has progress, priority and a completed
    /// event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;
        public bool isDone => m_done;
        internal void Complete() => m_done = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly string m_methodName;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        readonly List<Coroutine> m_waiters = new List<Coroutine>();
        internal bool m_done;
        internal bool m_endOfFrame;
        int m_resumeFrame;
        double m_resumeTime = double.NegativeInfinity;
        object m_waitOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_owner = owner;
            m_methodName = methodName;
            m_stack.Push(routine);
        }

        internal bool Ready(bool endOfFramePhase)
        {
            if (m_done || m_endOfFrame != endOfFramePhase || Time.frameCount < m_resumeFrame) return false;
            if (m_waitOn is Coroutine c) return c.m_done;
            if (m_waitOn is AsyncOperation op && !op.isDone) return false;
            if (m_waitOn is WWW www && !www.isDone) return false;
            return Time.s_time + 1e-6 >= m_resumeTime;
        }

        internal void Step()
        {
            m_waitOn = null;
            m_endOfFrame = false;
            m_resumeTime = double.NegativeInfinity;
            while (!m_done)
            {
                if (m_stack.Count == 0) { Finish(); return; }
                IEnumerator e = m_stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(); return; }
                if (m_done) return;
                if (!moved) { m_stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { m_stack.Push(nested); continue; }
                m_resumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w) m_resumeTime = Time.s_time + w.m_seconds;
                else if (y is WaitForEndOfFrame) { m_endOfFrame = true; if (PlayerLoop.s_inFrame && !PlayerLoop.s_inEndOfFrame) m_resumeFrame = Time.frameCount; }
                else if (y is Coroutine c && !c.m_done) { m_waitOn = c; c.m_waiters.Add(this); }
                else if (y is AsyncOperation || y is WWW) m_waitOn = y;
                return;
            }
        }

        void Finish()
        {
            Stop();
            foreach (Coroutine w in m_waiters.ToArray())
                if (!w.m_done && w.m_waitOn == this) w.Step();
        }

        internal void Stop()
        {
            m_done = true;
            m_owner.m_coroutines.Remove(this);
            PlayerLoop.s_coroutines.Remove(this);
        }
    }
}
