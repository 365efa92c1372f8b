// Stand-in for the Unity engine: Application, AsyncOperation and SystemInfo (a desktop player with no network).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; } = -1;
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return EngineHost.Platform; } }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
        /// <summary>No network here.</summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(EngineHost.PersistentDataPath); return EngineHost.PersistentDataPath; }
        }

        /// <summary>Destroys the scene (not DontDestroyOnLoad objects) and builds the registered level at once.</summary>
        public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }
        public static AsyncOperation LoadLevelAsync(string name) { EngineHost.LoadLevel(name); return new AsyncOperation(); }

        /// <summary>Recorded in EngineHost.OpenedUrls; nothing is opened.</summary>
        public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); }
    }

    /// <summary>An operation that is already complete.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get { return 1f; } }
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects { get { return true; } }
        public static bool supportsRenderTextures { get { return true; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
        public static string deviceModel { get { return Environment.MachineName; } }
    }
}
