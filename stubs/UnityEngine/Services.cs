// Stand-in for the engine's static services: Time, Debug, Screen, SystemInfo, Input, Application,
// PlayerPrefs, Resources, the script attributes and the yield instructions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// This is always 1/60 s here, however fast the host runs frames. Unity measures the real
        /// frame time and scales it by timeScale.
        /// </summary>
        public static float deltaTime { get { return EngineHost.FrameTime; } }
        public static float time { get { return EngineHost.frameCount * EngineHost.FrameTime; } }
        public static int frameCount { get { return EngineHost.frameCount; } }
        // Game time: the loop is the host's, so real time means nothing here.
        public static float realtimeSinceStartup { get { return time; } }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to EngineHost.Log and LogWritten instead of Unity's console. LogException
        /// below keeps only the first line of the stack trace.
        /// </summary>
        public static void Log(object message) { EngineHost.Write(message + ""); }
        public static void LogError(object message) { EngineHost.Write("Error: " + message); }
        public static void LogException(Exception e)
        {
            string top = (e.StackTrace ?? "").Split('\n')[0].Trim();
            EngineHost.Write("Exception: " + e.GetType().Name + ": " + e.Message + " " + top);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 640 by 1136 in this stub, while Unity reports the actual
        /// screen or window size.
        /// </summary>
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
    }

    public enum DeviceType { Desktop }

    public static class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }
        /// <summary>
        /// This is built from the CPU architecture and core count, not the hardware model name that
        /// Unity returns.
        /// </summary>
        public static string deviceModel { get { return RuntimeInformation.OSArchitecture + " " + Environment.ProcessorCount + " cores"; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        /// <summary>
        /// This gives the memory available to the .NET garbage collector in megabytes, not the
        /// physical RAM that Unity reports.
        /// </summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
        /// <summary>
        /// The device type is always Desktop here, unlike Unity, which reports the real device
        /// type.
        /// </summary>
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        /// <summary>
        /// This is true only for keys passed to EngineHost.PressKey, and only during that one
        /// frame. Unity reads the real keyboard instead.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }
    }

    public enum ThreadPriority { High }

    public static class Application
    {
        /// <summary>
        /// Unlike Unity, setting this does not change the frame step, since Time.deltaTime stays
        /// fixed at FrameTime.
        /// </summary>
        public static int targetFrameRate;
        public static ThreadPriority backgroundLoadingPriority;
        public static string absoluteURL { get { return ""; } }
        public static string persistentDataPath { get { return EngineHost.DataPath; } }
        /// <summary>
        /// This only raises a flag for the host and the frame loop keeps running, whereas Unity
        /// closes the player.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; }

        // No browser here: the address is logged and kept.
        public static void OpenURL(string url)
        {
            EngineHost.LastOpenedURL = url;
            EngineHost.Write("OpenURL: " + url);
        }

        // Progress rises 0.1 a frame to 0.9; the next frame the scene is replaced by the level's builder.
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            if (!EngineHost.levels.ContainsKey(levelName))
            {
                Debug.LogError("Level '" + levelName + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation { level = levelName };
            EngineHost.levelLoads.Add(op);
            return op;
        }
    }

    // Kept in memory; read from <persistentDataPath>/PlayerPrefs.txt at first use, written there by Save().
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> prefs;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return prefs;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] p = line.Split('\t');
                    prefs[p[0]] = p[1] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture)
                        : p[1] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
                }
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetFloat(string key, float value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Prefs)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                sb.Append(kv.Key).Append('\t').Append(type).Append('\t').Append(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)).Append('\n');
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, sb.ToString());
        }
    }

    // Resources/<path>.prefab beside the program: one component type name a line (empty: a blank object).
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

        // Only GameObjects are loaded with a type.
        public static Object Load(string path, Type systemTypeInstance) { return Load(path); }

        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out GameObject go)) return go;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
            if (!File.Exists(file)) return null;
            go = new GameObject(Path.GetFileName(path), true);
            foreach (string line in File.ReadAllLines(file)) go.AddComponent(FindType(line));
            foreach (Component c in go.components.ToArray()) EngineHost.Fill(c);
            cache[path] = go;
            return go;
        }

        static Type FindType(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = asm.GetType(name) ?? asm.GetType("UnityEngine." + name);
                if (t != null) return t;
            }
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class YieldInstruction { }

    // Resumes after that many seconds of game time.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Resumes the next frame, as null does.
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal object wait;
        internal int readyFrame;
        internal float readyTime;
        internal bool done, stopped;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string level;
        internal int steps;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}
