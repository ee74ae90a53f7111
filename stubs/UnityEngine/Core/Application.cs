// Stand-in for the Unity engine API: Application, NetworkReachability, RuntimePlatform. Plain .NET code, not Unity.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public static class Application
    {
        static string s_PersistentDataPath;

        public static bool isEditor { get { return Engine.IsEditor; } }
        public static bool isPlaying { get { return Engine.IsPlaying; } }
        /// <summary>
        /// Always false here, unlike Unity on mobile.
        /// </summary>
        public static bool isMobilePlatform { get { return false; } }

        public static RuntimePlatform platform
        {
            // Always a Linux editor or player, whatever the host OS, unlike Unity.
            get { return Engine.IsEditor ? RuntimePlatform.LinuxEditor : RuntimePlatform.LinuxPlayer; }
        }

        public static NetworkReachability internetReachability { get { return Engine.InternetReachability; } }

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId, "persistent");
                    Directory.CreateDirectory(s_PersistentDataPath);
                }
                return s_PersistentDataPath;
            }
        }

        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }

        /// <summary>
        /// A fixed value here; Unity gives the app's own version.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "2018.4"; } }

        public static void Quit()
        {
            Engine.RequestQuit();
        }

        public static void OpenURL(string url)
        {
            // Only logs the URL; Unity opens it.
            Debug.Log("Application.OpenURL: " + url);
        }
    }
}
