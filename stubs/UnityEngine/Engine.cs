// Stand-in for the Unity engine (UnityEngine): the player loop behind the scene graph (lifecycle, messages, coroutines, invokes, destroys, cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> s_scene = new List<GameObject>();   // live scene objects in creation order
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        internal static readonly List<(Object obj, float time)> s_pendingDestroy = new List<(Object, float)>();
        internal static readonly List<ITicker> s_tickers = new List<ITicker>();
        internal static int s_assetDepth;
        internal static bool s_inStep;
        static int s_deadBehaviours, s_deadObjects;

        internal interface ITicker { bool Tick(); }   // engine components with per-frame work; false = drop

        internal sealed class InvokeEntry { public MonoBehaviour owner; public string method; public float time; public float repeat; public bool dead; }

        #region scene graph
        internal static void InitGameObject(GameObject go)
        {
            go.m_asset = s_assetDepth > 0;
            var t = new RectTransform { m_gameObject = go };
            go.m_transform = t;
            go.m_components.Add(t);
            if (!go.m_asset) s_scene.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects() => s_scene.Where(g => !g.m_destroyed);

        internal static IEnumerable<GameObject> Roots() => s_scene.Where(g => !g.m_destroyed && g.m_transform.m_parent == null);

        internal static int RootIndex(Transform t) => Roots().ToList().IndexOf(t.m_gameObject);

        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            var ch = go.m_transform.m_children;
            for (int i = 0; i < ch.Count; i++)
                foreach (var g in Subtree(ch[i].m_gameObject)) yield return g;
        }

        /// Every live scene object, roots by creation, each root's subtree depth-first.
        internal static IEnumerable<GameObject> HierarchyOrder() => Roots().ToList().SelectMany(Subtree);

        internal static string FullPath(GameObject go)
        {
            var parts = new List<string>();
            for (var t = go.m_transform; t != null; t = t.m_parent) parts.Add(t.m_gameObject.m_name);
            parts.Reverse();
            return string.Join("/", parts);
        }

        internal static Transform MakePlaceholderChild(Transform parent, string name)
        {
            if (parent.m_gameObject.m_asset) s_assetDepth++;
            try
            {
                var go = new GameObject(name);
                go.m_transform.SetParent(parent, false);
                return go.m_transform;
            }
            finally { if (parent.m_gameObject.m_asset) s_assetDepth--; }
        }

        internal static void ParentChanged(Transform t) { }

        internal static GameObject FindByName(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains("/"))
            {
                string p = name.TrimStart('/');
                bool rooted = name.StartsWith("/");
                return HierarchyOrder().FirstOrDefault(g => g.activeInHierarchy && (FullPath(g) == p || (!rooted && FullPath(g).EndsWith("/" + p))));
            }
            return HierarchyOrder().FirstOrDefault(g => g.activeInHierarchy && g.m_name == name);
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (var go in HierarchyOrder())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.m_components.ToArray())
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }
        #endregion

        #region components
        internal static bool IsEngineAddable(Type t) =>
            t.Assembly == typeof(Engine).Assembly && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface
            && !typeof(Transform).IsAssignableFrom(t);

        internal static Component FindComponent(GameObject go, Type type)
        {
            if (go == null) return null;
            if (type == typeof(Transform) || type == typeof(RectTransform)) return go.m_transform;
            foreach (var c in go.m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        internal static IEnumerable<Component> ComponentsInChildren(GameObject go, Type type, bool includeInactive)
        {
            foreach (var g in Subtree(go).ToList())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                foreach (var c in g.m_components.ToArray())
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        /// Attaches a new component; with lifecycle, a MonoBehaviour on a scene object gets Awake now and OnEnable if active.
        internal static Component AddComponent(GameObject go, Type type, bool lifecycle)
        {
            if (go == null || go.m_destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed.");
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + type + "' is not a component type");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type)) return go.m_transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (rt != null && FindComponent(go, rt) == null && !rt.IsAbstract) AddComponent(go, rt, lifecycle);
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && FindComponent(go, type) != null)
                return FindComponent(go, type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            if (c is MonoBehaviour mb && !go.m_asset)
            {
                Register(mb);
                if (lifecycle)
                {
                    mb.m_awakened = true;
                    CallMessage(mb, "Awake");
                    SyncEnable(mb);
                }
            }
            return c;
        }

        static void Register(MonoBehaviour mb)
        {
            if (mb.m_registered) return;
            mb.m_registered = true;
            s_behaviours.Add(mb);
        }

        /// Awake (once) for a behaviour whose object is active in the scene, then OnEnable/OnDisable to match its state.
        internal static void EnsureAwake(MonoBehaviour mb)
        {
            if (mb.m_destroyed || mb.m_gameObject.m_asset) return;
            if (!mb.m_awakened && mb.m_gameObject.activeInHierarchy)
            {
                mb.m_awakened = true;
                CallMessage(mb, "Awake");
            }
            SyncEnable(mb);
        }

        internal static void SyncEnable(MonoBehaviour mb)
        {
            if (mb.m_gameObject == null || mb.m_gameObject.m_asset) return;
            bool want = !mb.m_destroyed && mb.m_awakened && mb.enabled && mb.m_gameObject.activeInHierarchy;
            if (want == mb.m_enableState) return;
            mb.m_enableState = want;
            CallMessage(mb, want ? "OnEnable" : "OnDisable");
        }

        internal static void HierarchyActiveChanged(GameObject root)
        {
            if (root.m_asset) return;
            foreach (var go in Subtree(root).ToList())
            {
                if (go.m_destroyed) continue;
                bool active = go.activeInHierarchy;
                foreach (var c in go.m_components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.m_destroyed)
                    {
                        if (active) EnsureAwake(mb); else SyncEnable(mb);
                    }
                }
                if (!active)
                    foreach (var co in s_coroutines) if (co.m_owner.m_gameObject == go) co.m_done = true;
            }
        }
        #endregion

        #region messages
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// The most derived method NAME with ARGC parameters (private and inherited too), or null.
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (s_methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
                if (m != null) break;
            }
            s_methods[key] = m;
            return m;
        }

        internal static bool CallMessage(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return false;
            Call(mb, m, args);
            return true;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                var r = m.Invoke(target, args.Length == 0 ? null : args);
                if (r is IEnumerator e && target is MonoBehaviour mb && (m.Name == "Start" || m.Name == "Awake" || m.Name == "OnEnable" || m.Name == "OnDisable"))
                    StartCoroutine(mb, e, m.Name);
                return r;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }

        internal static object ConvertArg(object value, Type to)
        {
            if (value == null) return to.IsValueType ? Activator.CreateInstance(to) : null;
            if (to.IsInstanceOfType(value)) return value;
            try
            {
                if (to.IsEnum) return value is string s ? Enum.Parse(to, s) : Enum.ToObject(to, value);
                if (to == typeof(string)) return value.ToString();
                return Convert.ChangeType(value, to, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { return value; }
        }

        internal static bool SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            if (go == null || go.m_destroyed) return false;
            bool any = false;
            if (go.activeInHierarchy || go.m_asset)
            {
                foreach (var c in go.m_components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
                    var m = FindMethod(mb.GetType(), name, 1);
                    if (m != null) { Call(mb, m, new[] { ConvertArg(value, m.GetParameters()[0].ParameterType) }); any = true; continue; }
                    m = FindMethod(mb.GetType(), name, 0);
                    if (m != null) { Call(mb, m, Array.Empty<object>()); any = true; }
                }
            }
            if (!any && options == SendMessageOptions.RequireReceiver && go.activeInHierarchy)
                Debug.LogError("SendMessage " + name + " has no receiver!");
            return any;
        }
        #endregion

        #region frame
        internal static void Step(float dt)
        {
            Time.Advance(dt);
            s_inStep = true;
            try
            {
                UnityPlayerQueue.Deliver();
                RunStarts();
                foreach (var mb in LiveBehaviours())
                {
                    if (!mb.m_started || !mb.m_enableState || mb.m_destroyed) continue;
                    ResolveUpdates(mb);
                    if (mb.m_update != null) Safe(mb.m_update);
                }
                RunInvokes();
                RunCoroutines(false);
                foreach (var t in s_tickers.ToArray()) { bool keep = true; try { keep = t.Tick(); } catch (Exception e) { Debug.LogException(e); } if (!keep) s_tickers.Remove(t); }
                foreach (var mb in LiveBehaviours())
                {
                    if (!mb.m_started || !mb.m_enableState || mb.m_destroyed) continue;
                    if (mb.m_lateUpdate != null) Safe(mb.m_lateUpdate);
                }
                RunCoroutines(true);
                RunDestroys();
            }
            finally { s_inStep = false; }
        }

        static void Safe(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            if (s_deadBehaviours > 64) { s_behaviours.RemoveAll(b => b.m_destroyed); s_deadBehaviours = 0; }
            if (s_deadObjects > 64) { s_scene.RemoveAll(g => g.m_destroyed); s_deadObjects = 0; }
            return s_behaviours.ToList();
        }

        static void ResolveUpdates(MonoBehaviour mb)
        {
            if (mb.m_updateResolved) return;
            mb.m_updateResolved = true;
            var u = FindMethod(mb.GetType(), "Update", 0);
            if (u != null && u.ReturnType == typeof(void)) mb.m_update = (Action)Delegate.CreateDelegate(typeof(Action), mb, u);
            var l = FindMethod(mb.GetType(), "LateUpdate", 0);
            if (l != null && l.ReturnType == typeof(void)) mb.m_lateUpdate = (Action)Delegate.CreateDelegate(typeof(Action), mb, l);
        }

        internal static void RunStarts()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                var todo = s_behaviours.Where(b => !b.m_started && !b.m_destroyed && b.m_enableState).ToList();
                if (todo.Count == 0) return;
                foreach (var mb in todo)
                {
                    if (mb.m_started || mb.m_destroyed || !mb.m_enableState) continue;
                    mb.m_started = true;
                    ResolveUpdates(mb);
                    CallMessage(mb, "Start");
                }
            }
        }

        /// OnApplicationPause / OnApplicationQuit style messages to every behaviour on active objects.
        internal static void Broadcast(string name, params object[] args)
        {
            foreach (var mb in LiveBehaviours())
                if (!mb.m_destroyed && mb.m_awakened && mb.m_gameObject.activeInHierarchy) CallMessage(mb, name, args);
        }
        #endregion

        #region invokes
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            s_invokes.Add(new InvokeEntry { owner = mb, method = method, time = Time.time + Math.Max(0f, time), repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            foreach (var i in s_invokes) if (i.owner == (object)mb && (method == null || i.method == method)) i.dead = true;
            s_invokes.RemoveAll(i => i.dead);
        }
        internal static bool IsInvoking(MonoBehaviour mb, string method) =>
            s_invokes.Any(i => !i.dead && i.owner == (object)mb && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var i in s_invokes.ToArray())
            {
                if (i.dead) continue;
                if (i.owner.m_destroyed) { i.dead = true; continue; }
                if (Time.time + 1e-5f < i.time) continue;
                if (i.repeat > 0f) i.time += i.repeat; else i.dead = true;
                if (!CallMessage(i.owner, i.method))
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
            s_invokes.RemoveAll(i => i.dead);
        }
        #endregion

        #region coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (mb.m_destroyed || mb.m_gameObject == null || mb.m_gameObject.m_asset || !mb.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = mb, m_root = routine, m_methodName = methodName };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> pred)
        {
            foreach (var c in s_coroutines) if (c.m_owner == (object)mb && pred(c)) c.m_done = true;
        }

        static void Advance(Coroutine co)
        {
            co.m_wait = Coroutine.Wait.None;
            while (!co.m_done)
            {
                if (co.m_owner.m_destroyed || !co.m_owner.m_gameObject.activeInHierarchy) { co.m_done = true; return; }
                var top = co.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.m_done = true; return; }
                if (!more)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) { co.m_done = true; return; }
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds ws:
                        co.m_wait = Coroutine.Wait.Time; co.m_until = Time.time + ws.m_Seconds; co.m_frame = Time.frameCount + 1; return;
                    case WaitForSecondsRealtime wr:
                        co.m_wait = Coroutine.Wait.RealTime; co.m_until = Time.unscaledTime + wr.waitTime; co.m_frame = Time.frameCount + 1; return;
                    case WaitForEndOfFrame _:
                        co.m_wait = Coroutine.Wait.EndOfFrame; co.m_frame = s_inStep ? Time.frameCount : Time.frameCount + 1; return;
                    case WaitForFixedUpdate _:
                        co.m_wait = Coroutine.Wait.Frame; co.m_frame = Time.frameCount + 1; return;
                    case Coroutine other:
                        if (other.m_done) continue;
                        co.m_wait = Coroutine.Wait.Other; co.m_other = other; return;
                    case IEnumerator nested:
                        co.m_stack.Push(nested); continue;
                    case AsyncOperation _:
                        continue;
                    default:
                        co.m_wait = Coroutine.Wait.Frame; co.m_frame = Time.frameCount + 1; return;
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in s_coroutines.ToArray())
            {
                if (co.m_done) continue;
                if (co.m_owner.m_destroyed || !co.m_owner.m_gameObject.activeInHierarchy) { co.m_done = true; continue; }
                bool ready;
                switch (co.m_wait)
                {
                    case Coroutine.Wait.EndOfFrame: ready = endOfFrame && Time.frameCount >= co.m_frame; break;
                    case Coroutine.Wait.Frame: ready = !endOfFrame && Time.frameCount >= co.m_frame; break;
                    case Coroutine.Wait.Time: ready = !endOfFrame && Time.frameCount >= co.m_frame && Time.time + 1e-5f >= co.m_until; break;
                    case Coroutine.Wait.RealTime: ready = !endOfFrame && Time.frameCount >= co.m_frame && Time.unscaledTime + 1e-5f >= co.m_until; break;
                    case Coroutine.Wait.Other: ready = !endOfFrame && co.m_other.m_done; break;
                    default: ready = !endOfFrame; break;
                }
                if (ready) Advance(co);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }
        #endregion

        #region destroy
        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.m_destroyed) return;
            if (obj is GameObject go && go.m_asset || obj is Component c && c.m_gameObject != null && c.m_gameObject.m_asset)
            {
                DestroyNow(obj);
                return;
            }
            s_pendingDestroy.Add((obj, Time.time + t));
        }

        static void RunDestroys()
        {
            if (s_pendingDestroy.Count == 0) return;
            var due = s_pendingDestroy.Where(p => Time.time + 1e-5f >= p.time).ToList();
            foreach (var p in due) s_pendingDestroy.Remove(p);
            foreach (var p in due) DestroyNow(p.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_destroyed) return;
            if (obj is Transform tr) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            if (obj is GameObject go)
            {
                var all = Subtree(go).ToList();
                if (go.activeInHierarchy && !go.m_asset)
                {
                    go.m_activeSelf = false;
                    HierarchyActiveChanged(go);
                }
                foreach (var g in all)
                    foreach (var c in g.m_components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_awakened && !mb.m_destroyed) CallMessage(mb, "OnDestroy");
                go.m_transform.m_parent?.m_children.Remove(go.m_transform);
                go.m_transform.m_parent = null;
                foreach (var g in all)
                {
                    foreach (var c in g.m_components) KillComponent(c);
                    g.m_destroyed = true;
                    s_deadObjects++;
                }
                return;
            }
            if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    if (mb.m_enableState) { mb.m_enableState = false; CallMessage(mb, "OnDisable"); }
                    if (mb.m_awakened) CallMessage(mb, "OnDestroy");
                }
                comp.m_gameObject?.m_components.Remove(comp);
                KillComponent(comp);
                return;
            }
            obj.m_destroyed = true;
        }

        static void KillComponent(Component c)
        {
            c.m_destroyed = true;
            if (c is MonoBehaviour mb)
            {
                mb.m_enableState = false;
                s_deadBehaviours++;
                foreach (var co in s_coroutines) if (co.m_owner == (object)mb) co.m_done = true;
                foreach (var i in s_invokes) if (i.owner == (object)mb) i.dead = true;
            }
        }
        #endregion

        #region clone
        /// Object.Instantiate: copies a GameObject's hierarchy with the serialized fields of its components.
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original is null || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.m_gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Serializer.CopyObject(original, new Dictionary<object, object>());
                copy.m_id = new Object().m_id;
                copy.m_name = original.m_name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var made = new List<GameObject>();
            GameObject clone;
            int savedDepth = s_assetDepth;
            s_assetDepth = 0;
            try { clone = CloneTree(srcGo, map, made); } finally { s_assetDepth = savedDepth; }
            clone.m_name = srcGo.m_name + "(Clone)";
            // serialized fields, now that every object of the copy exists
            foreach (var kv in map.ToList())
                if (kv.Key is Component sc && !(sc is Transform)) Serializer.CopyFields(sc, kv.Value, map);
            var st = srcGo.m_transform; var ct = clone.m_transform;
            if (st.m_parent != null && (parent == null || worldPositionStays))
            {
                ct.position = st.position; ct.rotation = st.rotation; ct.localScale = st.lossyScale;
            }
            if (parent != null) ct.SetParent(parent, worldPositionStays);
            // lifecycle: Awake/OnEnable for the active part (inactive parts wake when activated)
            foreach (var go in made)
                foreach (var c in go.m_components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_destroyed) { Register(mb); if (!go.m_destroyed && go.activeInHierarchy) EnsureAwake(mb); }
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<GameObject> made)
        {
            var go = new GameObject(src.m_name);
            made.Add(go);
            go.m_activeSelf = src.m_activeSelf;
            go.tag = src.tag; go.layer = src.layer; go.hideFlags = src.hideFlags; go.isStatic = src.isStatic;
            map[src] = go;
            var st = src.m_transform;
            var t = go.m_transform;
            map[st] = t;
            Serializer.CopyFields(st, t, map);
            foreach (var c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_gameObject = go;
                go.m_components.Add(nc);
                map[c] = nc;
            }
            foreach (var ch in st.m_children.ToArray())
            {
                var cc = CloneTree(ch.m_gameObject, map, made);
                cc.m_transform.m_parent = t;
                t.m_children.Add(cc.m_transform);
            }
            return go;
        }
        #endregion
    }

    public class UnityException : Exception { public UnityException() { } public UnityException(string m) : base(m) { } }
    public class MissingReferenceException : Exception { public MissingReferenceException(string m) : base(m) { } }
    public class UnassignedReferenceException : Exception { public UnassignedReferenceException(string m) : base(m) { } }
    public class MissingComponentException : Exception { public MissingComponentException(string m) : base(m) { } }
}
