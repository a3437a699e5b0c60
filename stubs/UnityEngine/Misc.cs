// Stand-in for UnityEngine.Time, Debug, Application, RuntimePlatform, SystemLanguage, SystemInfo,
// Screen, Resolution and WWW (Unity engine): fixed 1/30 s frames, logs to standard error,
// settings from the environment, and the browser's stand-in (URLs and calls recorded by the host).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 1f / 30f;
        internal static float now;
        /// <summary>
        /// The step is fixed at 1/30 s in this stub, whereas Unity's deltaTime is the measured time
        /// since the previous frame.
        /// </summary>
        public static float deltaTime { get { return Step; } }
    }

    public static class Debug
    {
        public static void Log(object message) { System.Console.Error.WriteLine(message); }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

    public enum SystemLanguage { English, Japanese }

    public static class Application
    {
        /// <summary>
        /// This stub always reports LinuxPlayer, whatever machine it runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = System.Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
            }
        }

        public static string persistentDataPath
        {
            get
            {
                string dir = System.Environment.GetEnvironmentVariable("SAVE_DIR");
                if (string.IsNullOrEmpty(dir)) dir = "save";
                dir = System.IO.Path.GetFullPath(dir);
                System.IO.Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Nothing is opened here; the URL is only handed to the host, unlike Unity, which opens it
        /// in the browser.
        /// </summary>
        public static void OpenURL(string url) { StandIn.Host.Opened("url " + url); }

        public static void ExternalCall(string functionName, params object[] args)
        {
            StandIn.Host.Opened("call " + functionName + "(" + string.Join(", ", args ?? new object[0]) + ")");
        }

        public static void Quit() { StandIn.Host.QuitRequested = true; }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        internal static int w = 960, h = 640;
        /// <summary>
        /// The resolution is fixed at 960 by 640 unless the host changes it, while Unity reports
        /// the real display.
        /// </summary>
        public static Resolution currentResolution { get { return new Resolution { width = w, height = h }; } }
    }

    public sealed class WWW
    {
        public static string EscapeURL(string s) { return System.Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
    }
}
