// Stand-in for the Unity engine (UnityEngine): serialized-field copying for Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// Unity's serialization rule, plainly: in project types a field is serialized when it is public or [SerializeField]
    /// (not static, const, readonly or [NonSerialized]); in engine types every instance field not marked [NonSerialized].
    /// Values: primitives, strings, enums and structs as they are; references to objects of the copied hierarchy
    /// remapped to their copies, other Object references kept (assets); lists and arrays copied element-wise;
    /// [Serializable] classes deep-copied; anything else (delegates, dictionaries, plain classes) not copied.
    internal static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsEngineType(Type t) => t.Assembly == typeof(Serializer).Assembly;

        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (s_fields)
            {
                if (s_fields.TryGetValue(type, out var fs)) return fs;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                {
                    bool engine = IsEngineType(t);
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsNotSerialized || f.IsLiteral) continue;
                        if (engine) { list.Add(f); continue; }
                        if (f.IsInitOnly) continue;
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
                    }
                }
                fs = list.ToArray();
                s_fields[type] = fs;
                return fs;
            }
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
            {
                if (f.IsInitOnly && !f.FieldType.IsValueType)
                {
                    // readonly collections of engine types: fill the copy's own instance
                    if (f.GetValue(src) is IList sl && f.GetValue(dst) is IList dl && !dl.IsFixedSize) { dl.Clear(); foreach (var e in sl) dl.Add(CopyValue(e, f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : typeof(object), map)); }
                    continue;
                }
                var v = f.GetValue(src);
                if (!TryCopy(v, f.FieldType, map, out var copy)) continue;
                f.SetValue(dst, copy);
            }
        }

        static object CopyValue(object v, Type declared, Dictionary<object, object> map) => TryCopy(v, declared, map, out var c) ? c : null;

        static bool TryCopy(object v, Type declared, Dictionary<object, object> map, out object copy)
        {
            copy = null;
            if (v == null) return !typeof(Delegate).IsAssignableFrom(declared);
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) { copy = v; return true; }
            if (t.IsValueType) { copy = v; return true; }
            if (v is Object o)
            {
                copy = map != null && map.TryGetValue(o, out var m) ? m : o;
                return true;
            }
            if (v is Delegate) return false;
            if (map != null && map.TryGetValue(v, out var seen)) { copy = seen; return true; }
            if (v is Array arr)
            {
                var et = t.GetElementType();
                var na = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), et, map), i);
                copy = na; return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = t.GetGenericArguments()[0];
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, et, map));
                copy = nl; return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is IDictionary) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                copy = CopyObject(v, map);
                return true;
            }
            return false;
        }

        internal static object CopyObject(object v, Dictionary<object, object> map)
        {
            var n = Activator.CreateInstance(v.GetType(), true);
            if (map != null) map[v] = n;
            CopyFields(v, n, map);
            return n;
        }
    }
}
