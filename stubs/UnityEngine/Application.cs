// Stand-in for the game engine's Application, Screen, SystemInfo, Caching and RenderSettings: a desktop player's values and the settings the game keeps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>A desktop player.</summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        /// <summary>The client version the configurations name.</summary>
        public static string version => "1.3.0";

        public static bool runInBackground { get; set; }

        /// <summary>The data folder the player ships: the same one that Resources reads.</summary>
        public static string streamingAssetsPath => EngineLoop.ResourcesPath;

        /// <summary>The scene last built by EngineLoop.LoadScene.</summary>
        public static string loadedLevelName { get; internal set; } = "";

        public static void LoadLevel(string name) => EngineLoop.LoadScene(name);

        /// <summary>Logs the request and sets EngineLoop.QuitRequested; the start ends the run.</summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineLoop.QuitRequested = true;
        }

        /// <summary>No browser here: the URL is logged.</summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);

        internal static void Reset()
        {
            loadedLevelName = "";
        }
    }

    public static class Screen
    {
        public static int width => 960;
        public static int height => 640;
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Desktop";

        public static string operatingSystem => RuntimeInformation.OSDescription;

        public static int processorCount => Environment.ProcessorCount;

        /// <summary>Stable for this machine and user, as a device's id is.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    /// <summary>Remembers the asset bundles loaded with WWW.LoadFromCacheOrDownload.</summary>
    public static class Caching
    {
        private static readonly HashSet<(string, int)> _cached = new HashSet<(string, int)>();

        public static int expirationDelay { get; set; }

        public static bool IsVersionCached(string url, int version) => _cached.Contains((url, version));

        public static bool CleanCache()
        {
            _cached.Clear();
            return true;
        }

        internal static void Remember(string url, int version) => _cached.Add((url, version));
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }
    }
}
