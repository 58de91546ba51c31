// Stand-in for the Unity engine's static services: Time, Debug (to standard output), Application,
// Screen, QualitySettings and PlayerPrefs (kept by the host in one plain file), with the inspector
// attributes and LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float _timeScale = 1f;

        /// <summary>Scaled by timeScale, as is time.</summary>
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get => _timeScale;
            set => _timeScale = Math.Max(0f, value);
        }

        internal static void Advance(float delta)
        {
            frameCount++;
            deltaTime = delta * _timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            _timeScale = 1f;
            deltaTime = time = 0f;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Quit only raises the host's flag and frames go on until the host stops; Unity closes the
        /// player.
        /// </summary>
        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080, where Unity reports the real window or display size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class QualitySettings
    {
        /// <summary>The project's default level, High (2); nothing in the game changes it.</summary>
        public static int GetQualityLevel()
        {
            return 2;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints are kept, in memory until Save; Unity's PlayerPrefs also hold floats and
        /// strings.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static string file;

        public static int GetInt(string key, int defaultValue = 0)
        {
            return ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static bool HasKey(string key)
        {
            return ints.ContainsKey(key);
        }

        /// <summary>Writes them to the host's file, a key=value line each.</summary>
        public static void Save()
        {
            if (file != null)
                File.WriteAllLines(file, ints.Select(pair => pair.Key + "=" + pair.Value));
        }

        internal static void Load(string path)
        {
            ints.Clear();
            file = path;
            if (path == null || !File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path))
            {
                int split = line.LastIndexOf('=');
                if (split > 0)
                    ints[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    /// <summary>
    /// No value here; Unity's LayerMask holds a bit per layer.
    /// </summary>
    public struct LayerMask
    {
    }
}
