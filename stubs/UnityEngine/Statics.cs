// Stand-in for the Unity engine (UnityEngine): the engine's static services - Time (driven by the
// frame loop), Application (scene loading through the host's scene table), Screen, Input (no touches),
// Debug (to the console), Random (on System.Random), PlayerPrefs (in memory, saved to a file under
// Application.persistentDataPath), Resources (the host's table) - and their enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        internal static int frameCount { get; private set; }
        public static float timeScale = 1;

        internal static void Advance(float frameTime)
        {
            frameCount++;
            deltaTime = frameTime * timeScale;
            time += deltaTime;
            realtimeSinceStartup += frameTime;
        }
    }

    public static class Application
    {
        static string dataPath;

        public static bool isEditor
        {
            get { return false; }
        }

        public static RuntimePlatform platform
        {
            get
            {
                return RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer
                    : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        public static int targetFrameRate = -1;

        /// <summary>The folder "PersistentData" under the working folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
        }

        public static string loadedLevelName
        {
            get { return Scene.loadedLevelName; }
        }

        /// <summary>Loads the scene from the host's scene table at the end of this frame.</summary>
        public static void LoadLevel(string name)
        {
            Scene.pendingLoad = name;
            Scene.pendingAsync = null;
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            LoadLevel(levelName);
            return Scene.pendingAsync = new AsyncOperation();
        }

        /// <summary>No browser here: the address is written to the log.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            EngineHost.Quit();
        }
    }

    /// <summary>The player's screen; a host may set another size.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    /// <summary>
    /// No keyboard or mouse reaches the game here; taps come through EngineHost.Tap. The one touch is the host's on a
    /// world object (EngineHost.Touch): the button is down the next frame and up the frame after, and a ray cast
    /// meanwhile hits that object.
    /// </summary>
    public static class Input
    {
        public static bool multiTouchEnabled = true;

        internal static GameObject touched;
        internal static int touchFrame = -1;

        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }

        public static float GetAxis(string axisName) { return 0; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }
        internal static KeyCode keyUp;
        public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && key == keyUp; }
        public static bool GetMouseButton(int button) { return GetMouseButtonDown(button); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Time.frameCount == touchFrame; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Time.frameCount == touchFrame + 1; }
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

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>Between 0 and 1, both included.</summary>
        public static float value
        {
            get { return random.Next(0, 1000001) / 1000000f; }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>The maximum is excluded (unless it equals the minimum).</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        /// <summary>The values, read from the file on first use; each is saved as "i:", "f:" or "s:" and its text.</summary>
        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (KeyValuePair<string, string> pair in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)))
                        {
                            string text = pair.Value.Substring(2);
                            values[pair.Key] = pair.Value[0] == 'i' ? int.Parse(text, CultureInfo.InvariantCulture)
                                : pair.Value[0] == 'f' ? (object)float.Parse(text, CultureInfo.InvariantCulture) : text;
                        }
                    }
                }
                return values;
            }
        }

        static object Get(string key)
        {
            object value;
            return Values.TryGetValue(key, out value) ? value : null;
        }

        public static bool HasKey(string key) { return Get(key) != null; }
        public static int GetInt(string key, int defaultValue = 0) { object v = Get(key); return v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { object v = Get(key); return v is float ? (float)v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Get(key) as string ?? defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        /// <summary>Writes the values to the file (the engine also saves on pause and quit).</summary>
        public static void Save()
        {
            Dictionary<string, string> texts = new Dictionary<string, string>();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                texts[pair.Key] = (pair.Value is int ? "i:" : pair.Value is float ? "f:" : "s:") + Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
            }
            File.WriteAllText(FilePath, JsonSerializer.Serialize(texts));
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Scene.LoadResource(path);
        }

        /// <summary>The asset of the path (the host's entry or a text file) when it is of that type; otherwise null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Scene.LoadResource(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
