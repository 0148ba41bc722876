// Unity engine stand-in (only what the game's scripts call): game time, the log, the screen,
// the application, PlayerPrefs kept in a file, and the asset types.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch s_clock = Stopwatch.StartNew();
        public static float time;
        public static float deltaTime;

        public static float realtimeSinceStartup
        {
            get { return (float)s_clock.Elapsed.TotalSeconds; }
        }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            time += dt;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Screen
    {
        public static int width = 960;
        public static int height = 640;

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }
    }

    public static class Application
    {
        public static string loadedLevelName = "";
        public static int loadedLevel;

        /// <summary>Loads the level at the end of the frame: every object not kept by
        /// DontDestroyOnLoad goes, then each script left gets OnLevelWasLoaded(level).</summary>
        public static void LoadLevel(string name)
        {
            Debug.Log("Application.LoadLevel " + name);
            Engine.LoadLevel(name);
        }

        public static void OpenURL(string url)
        {
            // This only logs. Unity opens the address in the system's browser.
            Debug.Log("Application.OpenURL " + url);
        }

        public static void Quit()
        {
            // This saves the prefs but does not stop the program. Unity closes the player, and
            // ignores the call in the editor.
            Debug.Log("Application.Quit");
            PlayerPrefs.Save();
        }
    }

    /// <summary>Kept in the JSON file that the PLAYERPREFS_FILE setting names (playerprefs.json by default).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json"; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return s_values;
            }
        }

        /// <summary>Drops what is held in memory so that the file is read again (a new start).</summary>
        public static void Reload()
        {
            s_values = null;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        public Shader shader;
    }
}
