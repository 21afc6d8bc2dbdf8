// Stand-in for the Unity engine (UnityEngine): coroutine yields, Time, Screen, Application, PlayerPrefs, Debug, AnimationCurve, attributes, AndroidJavaClass.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    #region coroutines
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, Frame, Time, RealTime, EndOfFrame, Other }
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal string m_methodName;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal Wait m_wait;
        internal float m_until;
        internal int m_frame;
        internal Coroutine m_other;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone => true;
        public float progress => 1f;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
#pragma warning disable 67
        public event Action<AsyncOperation> completed;
#pragma warning restore 67
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        float m_until = -1f;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_until < 0f) m_until = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < m_until;
                if (!wait) m_until = -1f;
                return wait;
            }
        }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => !m_predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => m_predicate();
    }
    #endregion

    #region time, screen, application
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime => deltaTime;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeSinceLevelLoad => time;
        public static float realtimeSinceStartup => unscaledTime;
        public static double timeAsDouble => time;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime => time;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            frameCount++;
        }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public struct Resolution { public int width; public int height; public int refreshRate; }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 440f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static Rect safeArea => new Rect(0, 0, width, height);
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; fullScreen = fullscreen; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        static string s_madePath;
        internal static bool s_quitting;

        /// GAME_DATA_PATH if set (read at each use, so tests can point it elsewhere), else ~/.local/share/ant-idle.
        public static string persistentDataPath
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                var path = !string.IsNullOrEmpty(env) ? env
                    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "ant-idle");
                if (path != s_madePath)
                {
                    try { Directory.CreateDirectory(path); } catch (Exception) { }
                    s_madePath = path;
                }
                return path;
            }
        }
        public static string dataPath => AppContext.BaseDirectory;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string temporaryCachePath => Path.GetTempPath();
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        public static bool isFocused => true;
        public static string version => "1.0";
        public static string identifier => "com.example.antidle";
        public static string productName => "AntIdle";
        public static string companyName => "DefaultCompany";
        public static string unityVersion => "2019.4.0f1";
        public static SystemLanguage systemLanguage => SystemLanguage.ChineseSimplified;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); Console.Out.Flush(); }
        public static void Quit() => Quit(0);
        public static void Quit(int exitCode)
        {
            if (s_quitting) return;
            s_quitting = true;
            Console.Out.WriteLine("Quit");
            Console.Out.Flush();
            Engine.Broadcast("OnApplicationQuit");
        }
#pragma warning disable 67
        public static event Action quitting;
        public static event Action<bool> focusChanged;
#pragma warning restore 67
    }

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
                {
                    try
                    {
                        using var doc = System.Text.Json.JsonDocument.Parse(File.ReadAllText(file));
                        foreach (var p in doc.RootElement.EnumerateObject())
                        {
                            var v = p.Value;
                            if (v.ValueKind == System.Text.Json.JsonValueKind.String) s_values[p.Name] = v.GetString();
                            else if (v.ValueKind == System.Text.Json.JsonValueKind.Number)
                            {
                                // ints are written as plain integers, floats always with a decimal point or exponent
                                var raw = v.GetRawText();
                                if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && int.TryParse(raw, out int i)) s_values[p.Name] = i;
                                else s_values[p.Name] = (float)v.GetDouble();
                            }
                        }
                    }
                    catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + file + ": " + e.Message); }
                }
                return s_values;
            }
        }

        public static void Save()
        {
            var values = Values;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(s_file));
                using var ms = new MemoryStream();
                using (var w = new System.Text.Json.Utf8JsonWriter(ms, new System.Text.Json.JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    w.WriteStartObject();
                    foreach (var kv in values)
                    {
                        if (kv.Value is int i) w.WriteNumber(kv.Key, i);
                        else if (kv.Value is float f)
                        {
                            w.WritePropertyName(kv.Key);
                            var s = f.ToString("R", CultureInfo.InvariantCulture);
                            if (s.IndexOfAny(new[] { '.', 'E', 'e' }) < 0 && !float.IsInfinity(f) && !float.IsNaN(f)) s += ".0";
                            if (float.IsInfinity(f) || float.IsNaN(f)) w.WriteNumberValue(0.0); else w.WriteRawValue(s);
                        }
                        else w.WriteString(kv.Key, kv.Value?.ToString() ?? "");
                    }
                    w.WriteEndObject();
                }
                var tmp = s_file + ".tmp";
                File.WriteAllBytes(tmp, ms.ToArray());
                File.Move(tmp, s_file, true);
            }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot write " + s_file + ": " + e.Message); }
        }

        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }
    #endregion

    #region debug
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static bool isDebugBuild => true;
        static void Write(string prefix, object message)
        {
            Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
            Console.Out.Flush();
        }
        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("[Warning] ", message);
        public static void LogWarning(object message, Object context) => Write("[Warning] ", message);
        public static void LogError(object message) => Write("[Error] ", message);
        public static void LogError(object message, Object context) => Write("[Error] ", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => Write("[Warning] ", string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => Write("[Error] ", string.Format(format, args));
        public static void LogException(Exception exception) => Write("[Error] ", exception);
        public static void LogException(Exception exception, Object context) => Write("[Error] ", exception);
        public static void LogAssertion(object message) => Write("[Error] ", message);
        public static void Assert(bool condition) { if (!condition) Write("[Error] ", "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write("[Error] ", message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
        public static void Break() { }
    }
    #endregion

    #region animation curve
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    [Serializable]
    public class AnimationCurve
    {
        public List<Keyframe> m_keys = new List<Keyframe>();
        public WrapMode preWrapMode = WrapMode.ClampForever, postWrapMode = WrapMode.ClampForever;

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { m_keys.AddRange(keys); Sort(); }

        public Keyframe[] keys { get => m_keys.ToArray(); set { m_keys = new List<Keyframe>(value ?? new Keyframe[0]); Sort(); } }
        public int length => m_keys.Count;
        public Keyframe this[int index] => m_keys[index];
        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
        public int AddKey(Keyframe key) { m_keys.Add(key); Sort(); return m_keys.IndexOf(key); }
        public void RemoveKey(int index) => m_keys.RemoveAt(index);
        public int MoveKey(int index, Keyframe key) { m_keys[index] = key; Sort(); return m_keys.IndexOf(key); }
        void Sort() => m_keys.Sort((a, b) => a.time.CompareTo(b.time));

        /// With no keys (a curve the Inspector would have drawn, unseen here) the curve is the ramp 0..1 clamped.
        public float Evaluate(float time)
        {
            if (m_keys.Count == 0) return Mathf.Clamp01(time);
            if (m_keys.Count == 1 || time <= m_keys[0].time) return m_keys[0].value;
            var last = m_keys[m_keys.Count - 1];
            if (time >= last.time) return last.value;
            for (int i = 0; i < m_keys.Count - 1; i++)
            {
                var a = m_keys[i]; var b = m_keys[i + 1];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0f) return b.value;
                float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
                // cubic Hermite, as Unity's curves
                return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
            }
            return last.value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float s = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, s), new Keyframe(timeEnd, valueEnd, s, 0));
        }
        public static AnimationCurve Constant(float timeStart, float timeEnd, float value) =>
            new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value));
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
    }
    #endregion

    #region attributes
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteAlways : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { public RuntimeInitializeOnLoadMethodAttribute() { } }
    #endregion

    #region android
    public class AndroidJavaException : Exception { public AndroidJavaException(string message) : base(message) { } }

    /// Calls the C# stand-in class of the Java class with the same full name (searched in the loaded assemblies).
    public class AndroidJavaObject : IDisposable
    {
        internal readonly Type m_type;
        internal readonly object m_instance;
        internal readonly string m_className;

        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
        internal static Type FindType(string className)
        {
            if (className == null) return null;
            lock (s_types)
            {
                if (s_types.TryGetValue(className, out var t)) return t;
                var dotted = className.Replace('/', '.');
                t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(dotted, false)).FirstOrDefault(x => x != null)
                    ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(dotted.Replace('$', '+'), false)).FirstOrDefault(x => x != null);
                if (t != null) s_types[className] = t;
                return t;
            }
        }

        protected AndroidJavaObject(string className, bool isClass) { m_className = className; m_type = FindType(className); }
        public AndroidJavaObject(string className, params object[] args)
        {
            m_className = className;
            m_type = FindType(className);
            if (m_type == null) { Debug.LogError("AndroidJavaObject: class " + className + " not found"); return; }
            args = args ?? new object[0];
            var ctor = m_type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == args.Length);
            if (ctor == null) { Debug.LogError("AndroidJavaObject: no constructor of " + className + " with " + args.Length + " arguments"); return; }
            m_instance = ctor.Invoke(ConvertArgs(ctor.GetParameters(), args));
        }
        internal AndroidJavaObject(object instance) { m_instance = instance; m_type = instance?.GetType(); m_className = m_type?.FullName; }

        internal static object[] ConvertArgs(ParameterInfo[] ps, object[] args)
        {
            var r = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                var a = i < args.Length ? args[i] : (ps[i].HasDefaultValue ? ps[i].DefaultValue : null);
                if (a is AndroidJavaObject ajo && !ps[i].ParameterType.IsInstanceOfType(a)) a = ajo.m_instance;
                r[i] = Engine.ConvertArg(a, ps[i].ParameterType);
            }
            return r;
        }

        object InvokeMethod(string methodName, bool isStatic, object[] args)
        {
            args = args ?? new object[0];
            if (m_type == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + m_className);
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            var candidates = m_type.GetMethods(flags).Where(m => m.Name == methodName).ToList();
            var method = candidates.FirstOrDefault(m => m.GetParameters().Length == args.Length
                             && m.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i])).All(b => b))
                         ?? candidates.FirstOrDefault(m => m.GetParameters().Length == args.Length)
                         ?? candidates.FirstOrDefault(m => m.GetParameters().Count(p => !p.HasDefaultValue) <= args.Length && m.GetParameters().Length >= args.Length)
                         ?? candidates.OrderBy(m => Math.Abs(m.GetParameters().Length - args.Length)).FirstOrDefault();
            if (method == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + methodName + " in " + m_className);
            try { return method.Invoke(isStatic ? null : m_instance, ConvertArgs(method.GetParameters(), args)); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); throw; }
        }

        static T ConvertResult<T>(object r)
        {
            if (r == null) return default;
            if (r is T t) return t;
            if (typeof(T) == typeof(string)) return (T)(object)r.ToString();
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(r);
            return (T)Engine.ConvertArg(r, typeof(T));
        }

        public void CallStatic(string methodName, params object[] args) => InvokeMethod(methodName, true, args);
        public T CallStatic<T>(string methodName, params object[] args) => ConvertResult<T>(InvokeMethod(methodName, true, args));
        public void Call(string methodName, params object[] args) => InvokeMethod(methodName, false, args);
        public T Call<T>(string methodName, params object[] args) => ConvertResult<T>(InvokeMethod(methodName, false, args));

        object GetField(string name, bool isStatic)
        {
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            var f = m_type?.GetField(name, flags);
            if (f != null) return f.GetValue(isStatic ? null : m_instance);
            var p = m_type?.GetProperty(name, flags);
            if (p != null) return p.GetValue(isStatic ? null : m_instance);
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + name);
        }
        void SetField(string name, bool isStatic, object value)
        {
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            var f = m_type?.GetField(name, flags);
            if (f != null) { f.SetValue(isStatic ? null : m_instance, Engine.ConvertArg(value, f.FieldType)); return; }
            var p = m_type?.GetProperty(name, flags);
            if (p != null) { p.SetValue(isStatic ? null : m_instance, Engine.ConvertArg(value, p.PropertyType)); return; }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + name);
        }
        public T GetStatic<T>(string fieldName) => ConvertResult<T>(GetField(fieldName, true));
        public void SetStatic<T>(string fieldName, T val) => SetField(fieldName, true, val);
        public T Get<T>(string fieldName) => ConvertResult<T>(GetField(fieldName, false));
        public void Set<T>(string fieldName, T val) => SetField(fieldName, false, val);
        public IntPtr GetRawObject() => IntPtr.Zero;
        public IntPtr GetRawClass() => IntPtr.Zero;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
            if (m_type == null) Debug.LogWarning("AndroidJavaClass: class " + className + " not found");
        }
    }
    #endregion
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute { public MonoPInvokeCallbackAttribute(Type type) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_name; internal int m_index;
        public string name => m_name;
        public int buildIndex => m_index;
        public bool isLoaded => true;
        public bool IsValid() => true;
        public string path => "Assets/Scenes/" + m_name + ".unity";
    }
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        static Scene s_active = new Scene { m_name = "Main", m_index = 0 };
        public static int sceneCount => 1;
        public static int sceneCountInBuildSettings => 1;
        public static Scene GetActiveScene() => s_active;
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Console.Out.WriteLine("LoadScene: " + sceneName);
            Console.Out.Flush();
            s_active = new Scene { m_name = sceneName, m_index = s_active.m_index };
        }
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            Console.Out.WriteLine("LoadScene: " + sceneBuildIndex);
            Console.Out.Flush();
            s_active = new Scene { m_name = s_active.m_name, m_index = sceneBuildIndex };
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { LoadScene(sceneName, mode); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { LoadScene(sceneBuildIndex); return new AsyncOperation(); }
    }
}
