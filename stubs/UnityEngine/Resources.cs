// Stand-in for the Unity engine (UnityEngine): Resources.Load from the Resources folder beside the game, and the prefab description loader.
//
// Prefab descriptions: Resources/<path>.prefab, UTF-8 text; blank lines and lines starting with '#' are skipped. One object a line:
//     <path> [ComponentType ...] [key=value ...]
//   path       "." is the root; "A/B" is child B of child A of the root (missing parents are made blank); a path with spaces
//              is written in double quotes. A path named again adds to the same object; children keep the order of first mention.
//   components type names, looked up in the engine and the assemblies that use it. The objects stay inert until Instantiate.
//   settings   tag=Name | layer=Name (LayerMask.NameToLayer) | pos=x,y,z (localPosition) |
//              Type.member=value: a field or settable property of that component (added when missing): a number, true/false,
//                a string, an enum name, a Vector2/3 as x,y[,z], or a List of these with ',' between elements.
//              Type.text=... takes the rest of the line, spaces included ("\n" is a line break), so it comes last.
//              Button.onClick=Method (any UnityEvent): a persistent listener calling the public method of a script on the prefab
//                root, as the Inspector would; Instantiate keeps it.
//              Animator.event=Param,Method,Seconds: Seconds after animator parameter Param is set, SendMessage(Method).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        /// A GameObject from path.prefab (else a blank one), a TextAsset from path.txt (else null), any other asset blank.
        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            if (s_cache.TryGetValue(key, out var cached) && !cached.m_destroyed) return (T)cached;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path), name = Path.GetFileName(path);
            Object result;
            Engine.s_assetDepth++;
            try
            {
                if (typeof(T) == typeof(GameObject)) result = File.Exists(file + ".prefab") ? PrefabLoader.Load(file + ".prefab", name) : new GameObject(name);
                else if (typeof(T) == typeof(TextAsset)) result = File.Exists(file + ".txt") ? new TextAsset { m_name = name, m_text = File.ReadAllText(file + ".txt") } : null;
                else result = (T)Activator.CreateInstance(typeof(T), true);
            }
            finally { Engine.s_assetDepth--; }
            if (result != null) { result.m_name = name; s_cache[key] = result; }
            return (T)result;
        }
    }

    internal static class PrefabLoader
    {
        static Type FindType(string name) => AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => a == typeof(Object).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
            .OrderBy(a => a != typeof(Object).Assembly).SelectMany(a => a.GetTypes())
            .FirstOrDefault(t => typeof(Component).IsAssignableFrom(t) && (t.Name == name || t.FullName == name))
            ?? throw new FormatException("unknown component type " + name);

        internal static GameObject Load(string file, string rootName)
        {
            var root = new GameObject(rootName);
            var objects = new Dictionary<string, GameObject> { ["."] = root };
            foreach (var line in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                try { ParseLine(line, root, objects); }
                catch (Exception e) { Debug.LogWarning("Prefab " + file + ": " + e.Message + " in: " + line); }
            }
            return root;
        }

        static GameObject GetOrMake(string path, GameObject root, Dictionary<string, GameObject> objects)
        {
            if (objects.TryGetValue(path, out var go)) return go;
            int slash = path.LastIndexOf('/');
            go = new GameObject(path.Substring(slash + 1));
            go.m_transform.SetParent((slash < 0 ? root : GetOrMake(path.Substring(0, slash), root, objects)).m_transform, false);
            return objects[path] = go;
        }

        static void ParseLine(string line, GameObject root, Dictionary<string, GameObject> objects)
        {
            int end = line.StartsWith("\"") ? line.IndexOf('"', 1) + 1 : line.IndexOf(' ') < 0 ? line.Length : line.IndexOf(' ');
            var go = GetOrMake(line.Substring(0, end).Trim('"'), root, objects);
            string rest = line.Substring(end).TrimStart();
            while (rest.Length > 0)
            {
                int sp = rest.IndexOf(' ') < 0 ? rest.Length : rest.IndexOf(' ');
                string token = rest.Substring(0, sp);
                int eq = token.IndexOf('=');
                if (eq > 0 && token.Substring(0, eq).EndsWith(".text")) { Apply(go, token.Substring(0, eq), rest.Substring(eq + 1).Replace("\\n", "\n"), root); return; }
                rest = rest.Substring(sp).TrimStart();
                if (eq < 0) Component(go, token);
                else Apply(go, token.Substring(0, eq), token.Substring(eq + 1), root);
            }
        }

        static Component Component(GameObject go, string typeName)
        {
            var type = FindType(typeName);
            return Engine.FindComponent(go, type) ?? Engine.AddComponent(go, type, false);
        }

        static void Apply(GameObject go, string key, string value, GameObject root)
        {
            if (key == "tag") { go.tag = value; return; }
            if (key == "layer") { go.layer = LayerMask.NameToLayer(value); return; }
            if (key == "pos") { go.m_transform.localPosition = (Vector3)Parse(value, typeof(Vector3)); return; }
            int dot = key.LastIndexOf('.');
            if (dot < 0) throw new FormatException("unknown setting " + key);
            var comp = Component(go, key.Substring(0, dot));
            string member = key.Substring(dot + 1);
            if (comp is Animator anim && member == "event")
            {
                var p = value.Split(',');
                anim.m_events.Add(new Animator.AnimEvent { parameter = p[0], method = p[1], seconds = float.Parse(p[2], CultureInfo.InvariantCulture) });
                return;
            }
            var field = comp.GetType().GetField(member, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            var prop = field == null ? comp.GetType().GetProperty(member) ?? throw new FormatException("no member " + member + " on " + comp.GetType().Name) : null;
            var type = field?.FieldType ?? prop.PropertyType;
            if (typeof(UnityEventBase).IsAssignableFrom(type))
                ((UnityEventBase)(field?.GetValue(comp) ?? prop.GetValue(comp))).m_PersistentCalls.Add(new PersistentCall { target = root, methodName = value });
            else if (field != null) field.SetValue(comp, Parse(value, type));
            else prop.SetValue(comp, Parse(value, type));
        }

        static object Parse(string value, Type type)
        {
            if (type.IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var v in value.Split(',')) list.Add(Parse(v, type.GetGenericArguments()[0]));
                return list;
            }
            if (type != typeof(Vector2) && type != typeof(Vector3)) return Engine.ConvertArg(value, type);
            var f = value.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).Concat(new[] { 0f, 0f }).ToArray();
            return type == typeof(Vector2) ? new Vector2(f[0], f[1]) : (object)new Vector3(f[0], f[1], f[2]);
        }
    }
}
