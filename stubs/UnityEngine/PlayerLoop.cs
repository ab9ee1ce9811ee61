// Stands in for the Unity player's frame loop (a decided name of this project, not a Unity API) and UnityEngine.Time.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double due)> s_pendingDestroy = new List<(Object, double)>();
        internal static bool s_inFrame, s_inEndOfFrame;

        public static float FrameDelta { get; set; } = 1f / 30f;

        public static void RunFrame()
        {
            // Every frame advances by FrameDelta rather than by time measured on the clock, and
            // unlike Unity nothing caps deltaTime at a maximum.
            Time.Advance(FrameDelta);
            s_inFrame = true;
            try
            {
                foreach (MonoBehaviour mb in s_behaviours.ToArray())
                    if (!mb.m_started && mb.m_awakened && !mb.m_destroyed && mb.isActiveAndEnabled) mb.RunStart();
                // Only Update and LateUpdate are sent; unlike Unity, FixedUpdate and OnGUI are
                // never called here.
                Call("Update");
                foreach (Coroutine c in s_coroutines.ToArray()) if (c.Ready(false)) c.Step();
                Call("LateUpdate");
                s_inEndOfFrame = true;
                foreach (Coroutine c in s_coroutines.ToArray()) if (c.Ready(true)) c.Step();
                ProcessDestroys();
                SceneManager.ProcessLoads();
                ProcessDestroys();
            }
            finally { s_inFrame = s_inEndOfFrame = false; }
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (mb.m_started && !mb.m_destroyed && mb.isActiveAndEnabled) mb.Send(message);
        }

        static void ProcessDestroys()
        {
            for (int i = 0; i < s_pendingDestroy.Count; i++)
            {
                if (s_pendingDestroy[i].due > Time.s_time + 1e-6) continue;
                Object obj = s_pendingDestroy[i].obj;
                s_pendingDestroy.RemoveAt(i--);
                Object.DestroyNow(obj);
            }
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) RunFrame();
        }

        public static bool RunUntil(Func<bool> cond, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (cond()) return true;
                RunFrame();
            }
            return cond();
        }

        /// <summary>Sends OnApplicationPause(paused) to every active behaviour, as the player does when the app is suspended or resumed.</summary>
        public static void SendApplicationPause(bool paused) => Broadcast("OnApplicationPause", paused);

        internal static void Broadcast(string message, object arg = null)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (!mb.m_destroyed && mb.isActiveAndEnabled) mb.Send(message, arg);
        }

        public static void Reset()
        {
            for (int pass = 0; pass < 3 && s_objects.Count > 0; pass++)
                foreach (GameObject go in s_objects.ToArray())
                    if (go.transform.parent == null) Object.DestroyNow(go);
            foreach (GameObject go in s_objects) go.m_destroyed = true;
            s_objects.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_pendingDestroy.Clear();
            SceneManager.Reset();
            Time.Reset();
        }
    }

    public static class Time
    {
        internal static double s_time;
        public static float time => (float)s_time;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Unity averages recent frame times; here this is not smoothed and equals deltaTime.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float delta)
        {
            frameCount++;
            unscaledDeltaTime = delta;
            deltaTime = delta * timeScale;
            s_time += deltaTime;
        }

        internal static void Reset()
        {
            s_time = 0;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
