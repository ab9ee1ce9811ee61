// Stands in for UnityEngine.Application, SystemInfo, Screen and SleepTimeout on an Android device.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer, Android }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage
    {
        English, Korean, Japanese, ChineseSimplified, ChineseTraditional, Vietnamese, Thai, Russian, Indonesian,
        Spanish, Portuguese, German, Turkish
    }

    public static class Application
    {
        static string s_persistentDataPath;
        /// <summary>
        /// Settable here, unlike Unity's read-only path; defaults to GAME_DATA_PATH or a
        /// PersistentData folder.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    persistentDataPath = !string.IsNullOrEmpty(env) ? env : Path.Combine(AppContext.BaseDirectory, "PersistentData");
                }
                return s_persistentDataPath;
            }
            set
            {
                Directory.CreateDirectory(value);
                s_persistentDataPath = value;
            }
        }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        /// <summary>
        /// Fixed to Android, unlike Unity, which reports the running platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>The last URL the game opened (kept by this stand-in for tests; not a Unity member).</summary>
        public static string LastOpenedURL { get; private set; }

        public static void OpenURL(string url)
        {
            LastOpenedURL = url;
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>
        /// Unlike Unity, this does not exit the process.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerLoop.Broadcast("OnApplicationQuit");
        }
    }

    public static class SystemInfo
    {
        static string s_id, s_idPath;
        /// <summary>
        /// A GUID saved in device_id.txt, not hardware-derived as in Unity.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "device_id.txt");
                if (s_id != null && s_idPath == path) return s_id;
                s_idPath = path;
                if (File.Exists(path)) s_id = File.ReadAllText(path).Trim();
                if (string.IsNullOrEmpty(s_id)) { s_id = Guid.NewGuid().ToString("N"); File.WriteAllText(path, s_id); }
                return s_id;
            }
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
