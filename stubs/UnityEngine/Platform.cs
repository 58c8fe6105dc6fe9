// Stand-in for the Unity engine's platform services: Application, Time, Input, PlayerPrefs and
// Resources. The data folder comes from the PERSISTENT_DATA_PATH setting; keys are typed by the
// example host; no screen is rendered, so a screenshot is a blank placeholder file.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode
    {
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
        Escape
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        // The host presses a key; it is held for one frame and released at its end.
        public static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return pressed.Contains(key);
        }

        internal static void EndFrame()
        {
            pressed.Clear();
        }
    }

    public static class Time
    {
        public static float realtimeSinceStartup
        {
            get { return Engine.clock; }
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "t2048");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            Engine.loading = new AsyncOperation { level = index };
            return Engine.loading;
        }

        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit");
            Engine.quit = true;
        }

        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new byte[0]);
        }
    }

    // Kept as key=value lines in playerprefs.txt under persistentDataPath.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string File
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != File)
                {
                    loadedFrom = File;
                    values = new Dictionary<string, string>();
                    if (System.IO.File.Exists(loadedFrom))
                    {
                        foreach (string line in System.IO.File.ReadAllLines(loadedFrom))
                        {
                            int i = line.IndexOf('=');
                            values[line.Substring(0, i)] = line.Substring(i + 1);
                        }
                    }
                }
                return values;
            }
        }

        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out string v) ? v : "";
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            var lines = new List<string>();
            foreach (var pair in values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            System.IO.File.WriteAllLines(loadedFrom, lines);
        }

        public static int GetInt(string key)
        {
            return int.TryParse(GetString(key), out int v) ? v : 0;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }
    }

    public static class Resources
    {
        // Resources/<path>.txt beside the program.
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return System.IO.File.Exists(file) ? new TextAsset { name = path, text = System.IO.File.ReadAllText(file) } : null;
        }
    }
}
