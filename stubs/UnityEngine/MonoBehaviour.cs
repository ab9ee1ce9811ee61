// Stands in for UnityEngine.MonoBehaviour: messages found by name (Awake, OnEnable, Start, Update, ...) and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awakened, m_started, m_live;
        internal List<Coroutine> m_coroutines = new List<Coroutine>();

        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // A message takes no argument (OnApplicationPause one); a coroutine started by name takes at most one.
        internal static MethodInfo FindMethod(Type type, string name, bool oneArg = false, bool anyArity = false)
        {
            var key = (type, name, anyArity ? 2 : oneArg ? 1 : 0);
            if (s_methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && !m.IsGenericMethodDefinition && (anyArity ? n <= 1 : n == (oneArg ? 1 : 0))) { found = m; break; }
                }
            return s_methods[key] = found;
        }

        internal object Send(string name, object arg = null)
        {
            MethodInfo m = FindMethod(GetType(), name, arg != null);
            if (m == null) return null;
            try { return m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null); }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal void Activate()
        {
            if (!m_awakened)
            {
                m_awakened = true;
                Send("Awake");
                if (m_destroyed || !gameObject.activeInHierarchy) return;
            }
            if (enabled && !m_live) { m_live = true; Send("OnEnable"); }
        }

        internal void Deactivate()
        {
            StopAllCoroutines();
            if (m_live) { m_live = false; Send("OnDisable"); }
        }

        internal override void EnabledChanged()
        {
            if (!m_awakened || !gameObject.activeInHierarchy) return;
            if (enabled && !m_live) { m_live = true; Send("OnEnable"); }
            else if (!enabled && m_live) { m_live = false; Send("OnDisable"); }
        }

        internal void Shutdown()
        {
            Deactivate();
            if (m_awakened) Send("OnDestroy");
        }

        internal void RunStart()
        {
            m_started = true;
            if (Send("Start") is IEnumerator e) StartCoroutine(e);
        }

        internal override void DestroyComponent()
        {
            Shutdown();
            PlayerLoop.s_behaviours.Remove(this);
            base.DestroyComponent();
        }

        internal override Component CloneForInstantiate(GameObject owner)
        {
            var copy = (MonoBehaviour)base.CloneForInstantiate(owner);
            copy.m_awakened = copy.m_started = copy.m_live = false;
            copy.m_coroutines = new List<Coroutine>();
            return copy;
        }

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = FindMethod(GetType(), methodName, anyArity: true);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return StartCoroutine((IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null), methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_gameObject == null || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, methodName);
            m_coroutines.Add(c);
            PlayerLoop.s_coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_owner == this) routine.Stop(); }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in m_coroutines.ToArray()) if (c.m_methodName == methodName) c.Stop();
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_coroutines.ToArray()) c.Stop();
        }
    }
}
