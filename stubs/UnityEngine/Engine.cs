// Stand-in for the Unity engine (UnityEngine): the player loop behind the scene graph (lifecycle, messages, coroutines, destroys, cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> s_scene = new List<GameObject>();   // scene objects in creation order
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> s_pendingDestroy = new List<(Object, float)>();
        internal static readonly List<Func<bool>> s_tickers = new List<Func<bool>>();   // per-frame engine work; false = drop
        internal static int s_assetDepth;   // > 0 while building prefab assets, which stay out of the scene

        #region scene graph
        internal static void InitGameObject(GameObject go)
        {
            go.m_asset = s_assetDepth > 0;
            go.m_transform = new RectTransform { m_gameObject = go };
            go.m_components.Add(go.m_transform);
            if (!go.m_asset) s_scene.Add(go);
        }

        internal static List<GameObject> Roots() => s_scene.Where(g => !g.m_destroyed && g.m_transform.m_parent == null).ToList();

        internal static IEnumerable<GameObject> Subtree(GameObject go) =>
            new[] { go }.Concat(go.m_transform.m_children.ToList().SelectMany(c => Subtree(c.m_gameObject)));

        /// Every live scene object: roots by creation, each root's subtree depth-first.
        static IEnumerable<GameObject> HierarchyOrder() => Roots().SelectMany(Subtree);

        internal static string FullPath(GameObject go) => go.m_transform.m_parent == null ? go.m_name : FullPath(go.m_transform.m_parent.m_gameObject) + "/" + go.m_name;

        /// GameObject.Find: an active object by name, or by path when NAME holds a '/'.
        internal static GameObject FindByName(string name) =>
            HierarchyOrder().FirstOrDefault(g => g.activeInHierarchy && (name.Contains('/') ? ("/" + FullPath(g)).EndsWith("/" + name.TrimStart('/')) : g.m_name == name));

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive) =>
            HierarchyOrder().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.m_components.ToList()).Where(c => !c.m_destroyed && type.IsInstanceOfType(c));

        internal static Component FindComponent(GameObject go, Type type) => go.m_components.FirstOrDefault(c => !c.m_destroyed && type.IsInstanceOfType(c));
        #endregion

        #region lifecycle
        /// Attaches a new component; with LIFECYCLE (not for prefab assets) a behaviour gets Awake and OnEnable if its object is active.
        internal static Component AddComponent(GameObject go, Type type, bool lifecycle)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return go.m_transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            if (c is MonoBehaviour mb && lifecycle && !go.m_asset) { s_behaviours.Add(mb); EnsureAwake(mb); }
            return c;
        }

        static void EnsureAwake(MonoBehaviour mb)
        {
            if (mb.m_destroyed) return;
            if (!mb.m_awakened && mb.m_gameObject.activeInHierarchy) { mb.m_awakened = true; CallMessage(mb, "Awake"); }
            SyncEnable(mb);
        }

        internal static void SyncEnable(MonoBehaviour mb)
        {
            if (mb.m_gameObject.m_asset) return;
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
                bool active = go.activeInHierarchy;
                foreach (var mb in go.m_components.OfType<MonoBehaviour>().ToList())
                    if (active) EnsureAwake(mb); else SyncEnable(mb);
                if (!active) foreach (var co in s_coroutines) if (co.m_owner.m_gameObject == go) co.m_done = true;
            }
        }
        #endregion

        #region messages
        /// The most derived method NAME with ARGC parameters (private and inherited too), or null.
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            for (var t = type; t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
                if (m != null) return m;
            }
            return null;
        }

        internal static bool CallMessage(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return false;
            try { m.Invoke(mb, args.Length == 0 ? null : args.Select((a, i) => ConvertArg(a, m.GetParameters()[i].ParameterType)).ToArray()); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static object ConvertArg(object value, Type to)
        {
            if (value == null || to.IsInstanceOfType(value)) return value;
            if (to.IsEnum) return Enum.Parse(to, value.ToString());
            return Convert.ChangeType(value, to, CultureInfo.InvariantCulture);
        }

        /// GameObject.SendMessage: METHOD(value) or METHOD() on every script of an active object; an error when none has it.
        internal static void SendMessage(GameObject go, string method, object value, bool requireReceiver)
        {
            bool any = false;
            if (!go.m_destroyed && go.activeInHierarchy)
                foreach (var mb in go.m_components.OfType<MonoBehaviour>().Where(b => !b.m_destroyed).ToList())
                    any |= CallMessage(mb, method, value) || CallMessage(mb, method);
            if (!any && requireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        /// OnApplicationPause style messages to every behaviour on active objects.
        internal static void Broadcast(string name, params object[] args)
        {
            foreach (var mb in s_behaviours.ToList())
                if (!mb.m_destroyed && mb.m_awakened && mb.m_gameObject.activeInHierarchy) CallMessage(mb, name, args);
        }
        #endregion

        #region frame
        /// One frame: queued UnitySendMessage calls, Start for new behaviours, Update, coroutines, tickers (animation events), due destroys.
        internal static void Step(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            Time.frameCount++;
            UnityPlayerQueue.Deliver();
            s_behaviours.RemoveAll(b => b.m_destroyed);
            List<MonoBehaviour> todo;
            while ((todo = s_behaviours.Where(b => !b.m_started && b.m_enableState).ToList()).Count > 0)
                foreach (var mb in todo)
                {
                    mb.m_started = true;
                    var u = FindMethod(mb.GetType(), "Update", 0);
                    if (u != null) mb.m_update = (Action)Delegate.CreateDelegate(typeof(Action), mb, u);
                    CallMessage(mb, "Start");
                }
            foreach (var mb in s_behaviours.ToList())
                if (mb.m_started && mb.m_enableState && !mb.m_destroyed && mb.m_update != null) Safe(mb.m_update);
            foreach (var co in s_coroutines.ToList())
                if (!co.m_done && Time.frameCount >= co.m_frame && Time.time + 1e-5f >= co.m_until) Advance(co);
            s_coroutines.RemoveAll(c => c.m_done);
            foreach (var t in s_tickers.ToList()) if (!t()) s_tickers.Remove(t);
            var due = s_pendingDestroy.Where(p => Time.time + 1e-5f >= p.time).ToList();
            foreach (var p in due) { s_pendingDestroy.Remove(p); DestroyNow(p.obj); }
        }

        static void Safe(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }
        #endregion

        #region coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (mb.m_destroyed || !mb.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = mb, m_routine = routine };
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        /// Runs to the next yield: WaitForSeconds waits its time (at least a frame), anything else one frame.
        static void Advance(Coroutine co)
        {
            if (co.m_owner.m_destroyed || !co.m_owner.m_gameObject.activeInHierarchy) { co.m_done = true; return; }
            try { if (!co.m_routine.MoveNext()) { co.m_done = true; return; } }
            catch (Exception e) { Debug.LogException(e); co.m_done = true; return; }
            co.m_frame = Time.frameCount + 1;
            // Only WaitForSeconds is honoured: any other yielded value, such as a nested
            // IEnumerator, a Coroutine, WaitUntil or WaitForEndOfFrame, resumes on the next frame
            // in this stub, whereas Unity waits for the nested routine to end, for the condition
            // or for the end of the frame.
            co.m_until = co.m_routine.Current is WaitForSeconds ws ? Time.time + ws.m_Seconds : 0f;
        }
        #endregion

        #region destroy
        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.m_destroyed) return;
            // A prefab asset, or a component on one, is destroyed at once in this stub; Unity
            // refuses to destroy assets through Destroy and logs an error instead.
            if ((obj as GameObject ?? (obj as Component)?.m_gameObject)?.m_asset == true) DestroyNow(obj);
            else s_pendingDestroy.Add((obj, Time.time + t));
        }

        /// <summary>
        /// A Transform passed to Destroy ends here and is left as it is with no message, whereas
        /// Unity logs an error when Destroy is called on a Transform.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                var all = Subtree(go).ToList();
                if (go.activeInHierarchy && !go.m_asset) { go.m_activeSelf = false; HierarchyActiveChanged(go); }
                foreach (var mb in all.SelectMany(g => g.m_components.OfType<MonoBehaviour>()).ToList())
                    if (mb.m_awakened && !mb.m_destroyed) CallMessage(mb, "OnDestroy");
                go.m_transform.m_parent?.m_children.Remove(go.m_transform);
                go.m_transform.m_parent = null;
                foreach (var g in all) { foreach (var c in g.m_components) c.m_destroyed = true; g.m_destroyed = true; }
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.m_enableState) { mb.m_enableState = false; CallMessage(mb, "OnDisable"); }
                    if (mb.m_awakened) CallMessage(mb, "OnDestroy");
                }
                c.m_gameObject.m_components.Remove(c);
                c.m_destroyed = true;
            }
        }
        #endregion

        #region clone
        /// Object.Instantiate: copies a GameObject's hierarchy with the serialized fields of its components (Serializer).
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? ((Component)original).m_gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var made = new List<GameObject>();
            int savedDepth = s_assetDepth;
            s_assetDepth = 0;
            GameObject clone;
            try { clone = CloneTree(src, map, made); } finally { s_assetDepth = savedDepth; }
            clone.m_name = src.m_name + "(Clone)";
            foreach (var kv in map.ToList())
                if (kv.Key is Component sc && !(sc is Transform)) Serializer.CopyFields(sc, kv.Value, map);
            var st = src.m_transform; var ct = clone.m_transform;
            if (parent == null && st.m_parent != null) { ct.position = st.position; ct.rotation = st.rotation; ct.localScale = st.lossyScale; }
            if (parent != null) ct.SetParent(parent, false);
            foreach (var mb in made.SelectMany(g => g.m_components.OfType<MonoBehaviour>()).ToList())
            {
                s_behaviours.Add(mb);
                EnsureAwake(mb);
            }
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<GameObject> made)
        {
            var go = new GameObject(src.m_name) { m_activeSelf = src.m_activeSelf, tag = src.tag, layer = src.layer };
            made.Add(go);
            map[src] = go;
            var t = go.m_transform;
            map[src.m_transform] = t;
            Serializer.CopyFields(src.m_transform, t, map);
            foreach (var c in src.m_components.Where(c => !(c is Transform) && !c.m_destroyed))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_gameObject = go;
                go.m_components.Add(nc);
                map[c] = nc;
            }
            foreach (var ch in src.m_transform.m_children.ToList())
            {
                var cc = CloneTree(ch.m_gameObject, map, made);
                cc.m_transform.m_parent = t;
                t.m_children.Add(cc.m_transform);
            }
            return go;
        }
        #endregion
    }
}
