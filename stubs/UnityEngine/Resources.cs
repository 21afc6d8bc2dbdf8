// Stand-in for the Unity engine (UnityEngine): Resources.Load from the Resources folder beside the game, and the prefab description loader.
//
// Prefab descriptions: Resources/<path>.prefab, UTF-8 text. Blank lines and lines starting with '#' are skipped.
// One object a line, tokens separated by spaces:
//     <path> [ComponentType ...] [key=value ...]
//   path       "." is the root (named after the file); "A/B" is child B of child A of the root; a path with spaces is
//              written in double quotes ("Canvas/SpawnCloud (1)"). Missing parents are made
//              blank; a path named again adds to the same object. Children keep the order of their first mention.
//   components type names (simple or full), looked up in all loaded assemblies (project scripts and engine types).
//              The objects are inert: scripts get no Awake etc. until Object.Instantiate copies the prefab.
//   settings   tag=Name | layer=Name (registered in LayerMask on first use) or a number | active=false |
//              pos=x,y,z (localPosition) | rot=x,y,z (localEulerAngles) | scale=x,y,z |
//              Type.member=value: a field (public or [SerializeField]) or, on engine types, a settable property of the
//                first component of that type (or a subtype) on the object; it is added when the line did not list it.
//                Values: numbers, true/false, strings, enum names ('|' or ',' between flags), Vector2/3/4 and Quaternion
//                (euler) as x,y[,z[,w]], Color as #RRGGBB[AA] or a name, lists/arrays with ',' between elements (';' when
//                the elements are vectors or colours), a GameObject/Transform/component reference as a prefab path.
//              Type.text=... (any member named "text") takes the rest of the line, spaces included, so it comes last;
//                "\n" in it is a line break.
//              Button.onClick=Method (any UnityEvent member): a persistent listener calling the public method Method
//                of a script on the prefab root (resolved when invoked), as the Inspector would; Instantiate keeps it.
//              Animator.event=Param,Method,Seconds: when animator parameter Param is set (trigger, or a changed value),
//                after Seconds of frames the animator's object gets SendMessage(Method).
// Example:  Root/DoubleReward DoubleRewardProxy DoubleRewardProxy.typeList=Cash,Speed,Ant
//           BG/btnAddCash Button Button.onClick=AddCash
//           bg/link TestClickRichText TestClickRichText.fontSize=30 TestClickRichText.text=Read the <a href=Terms>terms</a>
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly string[] s_textExts = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".md" };

        static string Normalize(string path) => (path ?? "").Replace('\\', '/').Trim('/');

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance)
        {
            path = Normalize(path);
            var type = systemTypeInstance ?? typeof(Object);
            string key = type.FullName + ":" + path;
            lock (s_cache)
                if (s_cache.TryGetValue(key, out var cached) && cached) return cached;
            Object result = LoadUncached(path, type);
            if (result != null) lock (s_cache) s_cache[key] = result;
            return result;
        }

        static Object LoadUncached(string path, Type type)
        {
            string file = Path.Combine(Root, path);
            string name = Path.GetFileName(path);
            bool wantGo = type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type);
            if (wantGo && File.Exists(file + ".prefab"))
            {
                var go = PrefabLoader.Load(file + ".prefab", name);
                if (type == typeof(GameObject) || type == typeof(Object)) return go;
                return go.GetComponent(type);
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (var ext in s_textExts)
                    if (File.Exists(file + ext))
                    {
                        var bytes = File.ReadAllBytes(file + ext);
                        var text = System.Text.Encoding.UTF8.GetString(bytes);
                        if (text.Length > 0 && text[0] == '\uFEFF') text = text.Substring(1);
                        return new TextAsset { m_name = name, m_text = text, m_bytes = bytes };
                    }
                if (type == typeof(TextAsset)) return null;
            }
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                Engine.s_assetDepth++;
                try { return new GameObject(name); } finally { Engine.s_assetDepth--; }
            }
            if (typeof(Component).IsAssignableFrom(type)) return null;
            if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return null;
            // art and sound are missing: a blank asset with the name
            var o = (Object)Activator.CreateInstance(type, true);
            o.m_name = name;
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = Normalize(path);
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).Select(f => Path.GetFileNameWithoutExtension(f)).Distinct().OrderBy(n => n, StringComparer.Ordinal)
                .Select(n => Load(path.Length == 0 ? n : path + "/" + n, systemTypeInstance)).Where(o => o != null).ToArray();
        }
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest { m_asset = Load(path) };
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { m_asset = Load(path, typeof(T)) };
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;
        public Object asset => m_asset;
    }

    internal static class PrefabLoader
    {
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        internal static Type FindComponentType(string name)
        {
            lock (s_types)
            {
                if (s_types.TryGetValue(name, out var t)) return t;
                var all = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
                {
                    try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); }
                }).Where(x => typeof(Component).IsAssignableFrom(x)).ToList();
                t = all.FirstOrDefault(x => x.FullName == name) ?? all.FirstOrDefault(x => x.Name == name && x.Assembly == typeof(Object).Assembly)
                    ?? all.FirstOrDefault(x => x.Name == name);
                if (t != null) s_types[name] = t;
                return t;
            }
        }

        internal static GameObject Load(string file, string rootName)
        {
            Engine.s_assetDepth++;
            try
            {
                var root = new GameObject(rootName);
                var objects = new Dictionary<string, GameObject> { ["."] = root };
                var fixups = new List<Action>();
                int lineNo = 0;
                foreach (var raw in File.ReadAllLines(file))
                {
                    lineNo++;
                    var line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    try { ParseLine(line, root, objects, fixups); }
                    catch (Exception e) { Debug.LogWarning("Prefab " + file + ":" + lineNo + ": " + e.Message); }
                }
                foreach (var f in fixups)
                {
                    try { f(); } catch (Exception e) { Debug.LogWarning("Prefab " + file + ": " + e.Message); }
                }
                return root;
            }
            finally { Engine.s_assetDepth--; }
        }

        static GameObject GetOrMake(string path, GameObject root, Dictionary<string, GameObject> objects)
        {
            path = path.Trim('/');
            if (path == "." || path.Length == 0) return root;
            if (objects.TryGetValue(path, out var go)) return go;
            int slash = path.LastIndexOf('/');
            var parent = slash < 0 ? root : GetOrMake(path.Substring(0, slash), root, objects);
            go = new GameObject(slash < 0 ? path : path.Substring(slash + 1));
            go.m_transform.SetParent(parent.m_transform, false);
            objects[path] = go;
            return go;
        }

        static void ParseLine(string line, GameObject root, Dictionary<string, GameObject> objects, List<Action> fixups)
        {
            string path, rest;
            if (line.StartsWith("\"") && line.IndexOf('"', 1) > 0)
            {
                int q = line.IndexOf('"', 1);
                path = line.Substring(1, q - 1);
                rest = line.Substring(q + 1);
            }
            else
            {
                int sp = line.IndexOf(' ');
                path = sp < 0 ? line : line.Substring(0, sp);
                rest = sp < 0 ? "" : line.Substring(sp + 1);
            }
            var go = GetOrMake(path, root, objects);
            while (rest.Length > 0)
            {
                rest = rest.TrimStart();
                if (rest.Length == 0) break;
                int end = rest.IndexOf(' ');
                string token = end < 0 ? rest : rest.Substring(0, end);
                int eq = token.IndexOf('=');
                if (eq < 0)
                {
                    var t = FindComponentType(token);
                    if (t == null) Debug.LogWarning("Prefab: unknown component type " + token);
                    else if (Engine.FindComponent(go, t) == null) Engine.AddComponent(go, t, false);
                    rest = end < 0 ? "" : rest.Substring(end + 1);
                    continue;
                }
                string key = token.Substring(0, eq);
                string value;
                if (key.EndsWith(".text", StringComparison.Ordinal))
                {
                    value = rest.Substring(eq + 1).Replace("\\n", "\n");
                    rest = "";
                }
                else
                {
                    value = token.Substring(eq + 1);
                    rest = end < 0 ? "" : rest.Substring(end + 1);
                }
                Apply(go, key, value, root, objects, fixups);
            }
        }

        static void Apply(GameObject go, string key, string value, GameObject root, Dictionary<string, GameObject> objects, List<Action> fixups)
        {
            switch (key)
            {
                case "tag": go.tag = value; return;
                case "layer": go.layer = int.TryParse(value, out int l) ? l : LayerMask.NameToLayer(value); return;
                case "active": go.m_activeSelf = bool.Parse(value); return;
                case "pos": go.m_transform.localPosition = (Vector3)ParseValue(value, typeof(Vector3), null, null); return;
                case "rot": go.m_transform.localEulerAngles = (Vector3)ParseValue(value, typeof(Vector3), null, null); return;
                case "scale": go.m_transform.localScale = (Vector3)ParseValue(value, typeof(Vector3), null, null); return;
                case "name": go.name = value; return;
            }
            int dot = key.LastIndexOf('.');
            if (dot < 0) throw new FormatException("unknown setting " + key);
            string typeName = key.Substring(0, dot), member = key.Substring(dot + 1);
            var type = FindComponentType(typeName) ?? throw new FormatException("unknown component type " + typeName);
            var comp = Engine.FindComponent(go, type) ?? Engine.AddComponent(go, type, false);

            if (comp is Animator anim && member == "event")
            {
                var parts = value.Split(',');
                anim.m_events.Add(new Animator.AnimEvent { parameter = parts[0], method = parts.Length > 1 ? parts[1] : parts[0], seconds = parts.Length > 2 ? float.Parse(parts[2], CultureInfo.InvariantCulture) : 0f });
                return;
            }

            var (mtype, getter, setter) = FindMember(comp.GetType(), member);
            if (setter == null && getter == null) throw new FormatException("no serialized member " + member + " on " + comp.GetType().Name);
            if (typeof(UnityEventBase).IsAssignableFrom(mtype))
            {
                var ev = (UnityEventBase)getter(comp);
                if (ev == null) { ev = (UnityEventBase)Activator.CreateInstance(mtype); setter?.Invoke(comp, ev); }
                foreach (var m in value.Split(',')) if (m.Length > 0) ev.AddPersistent(root, m);
                return;
            }
            if (NeedsFixup(mtype))
            {
                fixups.Add(() => setter(comp, ParseValue(value, mtype, root, objects)));
                return;
            }
            setter(comp, ParseValue(value, mtype, root, objects));
        }

        static bool NeedsFixup(Type t)
        {
            if (typeof(Object).IsAssignableFrom(t)) return true;
            var et = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            return et != null && typeof(Object).IsAssignableFrom(et);
        }

        static (Type, Func<object, object>, Action<object, object>) FindMember(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || Serializer.IsEngineType(t)))
                    return (f.FieldType, o => f.GetValue(o), (o, v) => f.SetValue(o, v));
                var p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (p != null && (Serializer.IsEngineType(t) || p.CanWrite))
                    return (p.PropertyType, o => p.GetValue(o), p.CanWrite ? (o, v) => p.SetValue(o, v) : (Action<object, object>)null);
            }
            // Unity's own m_ names for fields shown in the Inspector
            if (!name.StartsWith("m_")) return FindMember(type, "m_" + char.ToUpperInvariant(name[0]) + name.Substring(1));
            return (null, null, null);
        }

        static float F(string s) => float.Parse(s.Trim(), CultureInfo.InvariantCulture);

        internal static object ParseValue(string value, Type type, GameObject root, Dictionary<string, GameObject> objects)
        {
            if (type == typeof(string)) return value;
            if (type == typeof(bool)) return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
            if (type.IsEnum)
                return Enum.Parse(type, value.Replace('|', ','), true);
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            if (type == typeof(Vector2)) { var p = value.Split(','); return new Vector2(F(p[0]), p.Length > 1 ? F(p[1]) : 0); }
            if (type == typeof(Vector3)) { var p = value.Split(','); return new Vector3(F(p[0]), p.Length > 1 ? F(p[1]) : 0, p.Length > 2 ? F(p[2]) : 0); }
            if (type == typeof(Vector4)) { var p = value.Split(','); return new Vector4(F(p[0]), p.Length > 1 ? F(p[1]) : 0, p.Length > 2 ? F(p[2]) : 0, p.Length > 3 ? F(p[3]) : 0); }
            if (type == typeof(Quaternion)) return Quaternion.Euler((Vector3)ParseValue(value, typeof(Vector3), root, objects));
            if (type == typeof(Color) || type == typeof(Color32))
            {
                var v = value.StartsWith("#") || !char.IsLetter(value[0]) || value.Length == 6 || value.Length == 8 && value.All(Uri.IsHexDigit) ? (value.StartsWith("#") ? value : "#" + value) : value;
                if (!ColorUtility.TryParseHtmlString(v, out var c) && !ColorUtility.TryParseHtmlString(value, out c)) throw new FormatException("bad colour " + value);
                return type == typeof(Color) ? (object)c : (Color32)c;
            }
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                char sep = et == typeof(Vector2) || et == typeof(Vector3) || et == typeof(Vector4) || et == typeof(Quaternion) || et == typeof(Color) ? ';' : ',';
                var items = value.Length == 0 ? new string[0] : value.Split(sep);
                var vals = items.Select(s => ParseValue(s.Trim(), et, root, objects)).ToList();
                if (type.IsArray) { var a = Array.CreateInstance(et, vals.Count); for (int i = 0; i < vals.Count; i++) a.SetValue(vals[i], i); return a; }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var v in vals) list.Add(v);
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type) && objects != null)
            {
                if (value.Length == 0 || value == "null") return null;
                var go = GetOrMake(value, root, objects);
                if (type == typeof(GameObject)) return go;
                if (typeof(Component).IsAssignableFrom(type)) return Engine.FindComponent(go, type) ?? (Engine.IsEngineAddable(type) ? Engine.AddComponent(go, type, false) : null);
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type))
                return null;
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
