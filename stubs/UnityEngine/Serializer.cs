// Stand-in for the Unity engine (UnityEngine): serialized-field copying for Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// Unity's serialization rule, plainly: in project types the public fields, in engine types every field, less static, readonly
    /// and [NonSerialized] ones. References into the copied hierarchy go to their copies, other Object references stay (assets);
    /// lists and arrays are copied element-wise, own [Serializable] classes deeply; delegates, dictionaries and other classes are not.
    internal static class Serializer
    {
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Serializer).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (engine || f.IsPublic) && TryCopy(f.GetValue(src), map, out var copy))
                        f.SetValue(dst, copy);
            }
        }

        static bool TryCopy(object v, Dictionary<object, object> map, out object copy)
        {
            copy = v;
            if (v == null || v.GetType().IsValueType || v is string) return true;
            if (v is Object o) { copy = map.TryGetValue(o, out var m) ? m : o; return true; }
            if (v is IList list && (v is Array || v.GetType().IsGenericType))
            {
                var nl = v is Array a ? Array.CreateInstance(a.GetType().GetElementType(), a.Length) : (IList)Activator.CreateInstance(v.GetType());
                for (int i = 0; i < list.Count; i++)
                {
                    var e = TryCopy(list[i], map, out var c) ? c : null;
                    if (v is Array) nl[i] = e; else nl.Add(e);
                }
                copy = nl;
                return true;
            }
            if (!v.GetType().IsDefined(typeof(SerializableAttribute), false) || v.GetType().Assembly == typeof(object).Assembly || v.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) == null) return false;
            copy = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, copy, map);
            return true;
        }
    }
}
