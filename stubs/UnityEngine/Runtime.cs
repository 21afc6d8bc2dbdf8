// Stand-in for the Unity engine (UnityEngine): coroutine yields, Time, Screen, Application, PlayerPrefs, Debug, AndroidJavaClass.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal bool m_done;
        internal int m_frame;     // resumes no earlier than this frame
        internal float m_until;   // nor before this time
    }

    public sealed class WaitForSeconds
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        internal static float time;
        internal static int frameCount;
    }

    public static class Screen
    {
        /// <summary>
        /// Defaults to a 1080 by 1920 portrait screen and can be assigned here, unlike Unity, where
        /// Screen.width and height are read-only and report the real display.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Application
    {
        internal static bool s_quitting;

        /// GAME_DATA_PATH if set (read at each use, so tests can point it elsewhere), else ~/.local/share/ant-idle.
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "ant-idle");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only writes the address to the log, unlike Unity, which hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        /// <summary>
        /// Only logs "Quit" once and sets s_quitting, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit()
        {
            if (!s_quitting) Debug.Log("Quit");
            s_quitting = true;
        }
    }

    /// Kept in <persistentDataPath>/PlayerPrefs.json: read at first use (again when the path changes), written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values;
        static string s_file;

        static Dictionary<string, object> Values
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_values != null && s_file == file) return s_values;
                s_file = file;
                s_values = new Dictionary<string, object>();
                if (File.Exists(file))
                    foreach (var p in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateObject())
                        s_values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : p.Value.GetString();
                return s_values;
            }
        }

        public static void Save()
        {
            var values = Values;
            File.WriteAllText(s_file, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }

        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public static class Debug
    {
        static void Write(string prefix, object message)
        {
            // Writes to standard output and flushes at once, unlike Unity, which writes to the
            // Console window and the player log.
            Console.Out.WriteLine(prefix + (message ?? "Null"));
            Console.Out.Flush();
        }
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("[Warning] ", message);
        public static void LogError(object message) => Write("[Error] ", message);
        public static void LogErrorFormat(string format, params object[] args) => Write("[Error] ", string.Format(format, args));
        public static void LogException(Exception exception) => Write("[Error] ", exception);
    }

    /// Calls the public static methods of the C# stand-in class with the Java class's full name (searched in the loaded assemblies).
    public class AndroidJavaObject
    {
        internal Type m_type;

        public void CallStatic(string methodName, params object[] args) => Invoke(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => (T)Engine.ConvertArg(Invoke(methodName, args), typeof(T));

        object Invoke(string methodName, object[] args)
        {
            var m = m_type.GetMethods(BindingFlags.Public | BindingFlags.Static).First(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            try { return m.Invoke(null, args.Select((a, i) => Engine.ConvertArg(a, m.GetParameters()[i].ParameterType)).ToArray()); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) =>
            m_type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
    }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute { public MonoPInvokeCallbackAttribute(Type type) { } }
}

namespace UnityEngine.SceneManagement
{
    /// The game imports this namespace but loads no scenes (the host builds the start object).
    public static class SceneManager { }
}
