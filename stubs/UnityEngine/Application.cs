// Stand-in for Unity's Application and Time: the player's folders (dataPath is the game's output folder,
// persistentDataPath/temporaryCachePath are set by the host or a test with SetFolders), the platform
// (a Linux player), frame rate and quitting; Time is advanced by PlayerLoop from the machine's clock.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { ChineseTraditional = 41, English = 10, Unknown = 43 }

    public static class Application
    {
        static string persistent = Path.Combine(Path.GetTempPath(), "unity-persistent");
        static string cache = Path.Combine(Path.GetTempPath(), "unity-cache");

        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        // For the host and tests: where this machine keeps the game's saved data and cache.
        public static void SetFolders(string persistentDataPath, string temporaryCachePath)
        {
            persistent = persistentDataPath;
            cache = temporaryCachePath;
            Directory.CreateDirectory(persistent);
            Directory.CreateDirectory(cache);
        }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string persistentDataPath { get { Directory.CreateDirectory(persistent); return persistent; } }
        public static string temporaryCachePath { get { Directory.CreateDirectory(cache); return cache; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string unityVersion { get { return "5.6.0f3"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.ChineseTraditional; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        internal static bool quitting;

        // Nothing opens a browser here; the URL is reported on the console.
        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL: " + url); }

        // The loop ends after the current frame.
        public static void Quit() { quitting = true; }

        // Writes a blank PNG of the screen's size, relative to persistentDataPath.
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new Texture2D(Screen.width, Screen.height).EncodeToPNG());
        }

        // As on any non-mobile Unity player: not supported, so false and no callback.
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod) { return false; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)PlayerLoop.clock.Elapsed.TotalSeconds; } }
    }
}
