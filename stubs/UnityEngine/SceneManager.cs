// Stands in for UnityEngine.SceneManagement: there are no scene assets, so a loaded scene starts empty.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<(string name, AsyncOperation op)> s_pending = new List<(string, AsyncOperation)>();

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
        /// <summary>
        /// Any name is queued and later loads as an empty scene; Unity refuses a scene missing from
        /// the build settings.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            s_pending.Add((sceneName, op));
            return op;
        }

        internal static void ProcessLoads()
        {
            while (s_pending.Count > 0)
            {
                var (name, op) = s_pending[0];
                s_pending.RemoveAt(0);
                foreach (GameObject go in PlayerLoop.s_objects.ToArray())
                    if (go.transform.parent == null && !go.m_dontDestroyOnLoad) Object.DestroyNow(go);
                Debug.Log("Scene loaded: " + name);
                op.Complete();
            }
        }

        internal static void Reset()
        {
            s_pending.Clear();
        }
    }
}
