// Stand-in for the Unity engine: time, input, screen, application, logging, saved preferences,
// resources and scene loading. The host sets the input and the screen size.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime => Engine.Step;
        public static float timeScale { get; set; } = 1f;
    }

    public static class Input
    {
        static bool held;
        static int downFrame = -1;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>True only in the first frame after the finger went down.</summary>
        public static bool GetMouseButtonDown(int button) => held && Engine.frameCount == downFrame;
        public static bool GetMouseButton(int button) => held;

        /// <summary>For the host: puts the finger down, or moves it while down.</summary>
        public static void Touch(Vector2 position)
        {
            if (!held) downFrame = Engine.frameCount + 1;
            held = true;
            mousePosition = position;
        }

        public static void Release() { held = false; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Application
    {
        /// <summary>The folder named by PERSISTENT_DATA_PATH, else one under the user's local application data.</summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") is string path && path != ""
                ? path
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TeltaNix");

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>Preferences kept in a plain text file, key=value a line, in Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, float> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, float> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('=', 2)).Where(p => p.Length == 2)
                            .ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture))
                        : new Dictionary<string, float>();
                }
                return values;
            }
        }

        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetFloat(string key, float value) => Values[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value.ToString("R", CultureInfo.InvariantCulture)));
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Reads the file of that name, whatever its extension, from the Resources folder beside the program.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) } as T;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Destroys every object that DontDestroyOnLoad doesn't keep and builds the scene of that build index.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);

        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}
