// Stand-ins for Unity's UnityEngine.SystemInfo, Screen, SleepTimeout and QualitySettings: the
// device facts come from this machine; there is no graphics device and no display (a fixed
// 1280x720 screen).
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public enum NPOTSupport { None, Restricted, Full }

    public static class SystemInfo
    {
        // For example "Ubuntu 22.04.4 LTS 64bit"; always holds a space, as Unity's text does.
        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription + (Environment.Is64BitOperatingSystem ? " 64bit" : " 32bit"); }
        }

        public static string processorType
        {
            get
            {
                string info = ReadFile("/proc/cpuinfo");
                foreach (string line in info.Split('\n'))
                    if (line.StartsWith("model name"))
                        return line.Substring(line.IndexOf(':') + 1).Trim();
                return RuntimeInformation.ProcessArchitecture.ToString();
            }
        }

        public static int processorCount { get { return Environment.ProcessorCount; } }
        /// <summary>
        /// This is the memory the .NET garbage collector may use, in MB, which a container limit
        /// can make smaller than the physical memory Unity reports.
        /// </summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
        public static int graphicsMemorySize { get { return 0; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static string graphicsDeviceVendor { get { return string.Empty; } }
        public static int graphicsDeviceID { get { return 0; } }
        public static int graphicsDeviceVendorID { get { return 0; } }
        public static string graphicsDeviceVersion { get { return "NULL 1.0 [1.0]"; } }
        public static int graphicsShaderLevel { get { return 0; } }
        public static bool supportsShadows { get { return false; } }
        public static bool supportsImageEffects { get { return false; } }
        public static bool supports3DTextures { get { return false; } }
        public static bool supportsComputeShaders { get { return false; } }
        public static bool supportsInstancing { get { return false; } }
        public static int supportedRenderTargetCount { get { return 0; } }
        public static NPOTSupport npotSupport { get { return NPOTSupport.None; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static bool supportsAccelerometer { get { return false; } }
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsLocationService { get { return false; } }
        public static bool supportsVibration { get { return false; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static int maxTextureSize { get { return 16384; } }

        public static string deviceModel
        {
            get
            {
                string model = ReadFile("/sys/devices/virtual/dmi/id/product_name").Trim();
                return model.Length > 0 ? model : Environment.MachineName;
            }
        }

        // A hash of the machine id, so it stays the same on this machine.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = ReadFile("/etc/machine-id").Trim();
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(id.Length > 0 ? id : Environment.MachineName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }

        static string ReadFile(string path)
        {
            try { return File.ReadAllText(path); }
            catch (Exception) { return string.Empty; }
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
