// Stand-in for the Unity engine (UnityEngine): the stand-in-only player handle the host and tests drive (frames, console screen, clicks),
// and com.unity3d.player.UnityPlayer.UnitySendMessage, which Android plugins call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        public static float FrameTime = 1f / 30f;

        /// One frame: queued UnitySendMessage calls, Start for new behaviours, Update, invokes, coroutines,
        /// animation events, LateUpdate, end-of-frame coroutines, then due destroys.
        public static void Step(float dt) => Engine.Step(dt);

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < n; i++) Step(FrameTime);
        }

        public static void Pause(bool pause) => Engine.Broadcast("OnApplicationPause", pause);

        public static bool Quitting => Application.s_quitting;

        static bool Hidden(GameObject go) =>
            (go.hideFlags & (HideFlags.HideInHierarchy | HideFlags.DontSave)) != 0 || go.m_name != null && go.m_name.StartsWith("[");

        /// One step of an object's path: its name and, when siblings share the name, its place among them.
        struct Seg { public string name; public int index; public bool dup; public override string ToString() => dup ? name + "[" + index + "]" : name; }

        /// Live, active scene objects in hierarchy order with their paths (without hidden objects, e.g. a tween
        /// library's updater, when SKIPHIDDEN).
        static IEnumerable<(GameObject go, Seg[] path)> Walk(bool skipHidden)
        {
            var roots = Engine.Roots().ToList();
            foreach (var (go, seg) in Named(roots))
                foreach (var x in Walk(go, new Seg[0], seg, skipHidden)) yield return x;
        }
        static IEnumerable<(GameObject, Seg)> Named(List<GameObject> siblings)
        {
            var counts = siblings.GroupBy(g => g.m_name).ToDictionary(g => g.Key ?? "", g => g.Count());
            var seen = new Dictionary<string, int>();
            foreach (var g in siblings)
            {
                var n = g.m_name ?? "";
                seen.TryGetValue(n, out int i);
                seen[n] = i + 1;
                yield return (g, new Seg { name = n, index = i, dup = counts[n] > 1 });
            }
        }
        static IEnumerable<(GameObject, Seg[])> Walk(GameObject go, Seg[] parent, Seg seg, bool skipHidden)
        {
            if (go.m_destroyed || !go.m_activeSelf || skipHidden && Hidden(go)) yield break;
            var path = new Seg[parent.Length + 1];
            parent.CopyTo(path, 0);
            path[parent.Length] = seg;
            yield return (go, path);
            var children = go.m_transform.m_children.Select(c => c.m_gameObject).Where(g => !g.m_destroyed).ToList();
            foreach (var (c, cs) in Named(children))
                foreach (var x in Walk(c, path, cs, skipHidden)) yield return x;
        }
        static string PathText(Seg[] path) => string.Join("/", path.Select(p => p.ToString()));

        /// Shown UI: no disabled Canvas above, and no CanvasGroup above with alpha 0.
        static bool UiShown(GameObject go)
        {
            bool groupsDone = false;
            for (var t = go.m_transform; t != null; t = t.m_parent)
            {
                foreach (var c in t.m_gameObject.m_components)
                {
                    if (c is Canvas cv && !cv.enabled) return false;
                    if (!groupsDone && c is CanvasGroup g && g.enabled)
                    {
                        if (g.alpha <= 0f) return false;
                        if (g.ignoreParentGroups) groupsDone = true;
                    }
                }
            }
            return true;
        }

        /// The console renderer. Lines, in hierarchy order (roots by creation, depth first, components in order);
        /// a path step whose siblings share its name is printed "name[i]" (i from 0 among them):
        ///   "<full path>: <text>"              an enabled Text (line breaks shown as \n)
        ///   "[button] <full path>"             an enabled, interactable Button
        ///   "[collider] <full path> (<x>,<y>)" an enabled BoxCollider, at its centre's screen point through Camera.main
        /// Every line ends with a line break. Only active objects; hidden objects (HideFlags, or a name starting with "[") are left out.
        public static string Screen()
        {
            var sb = new StringBuilder();
            var cam = Camera.main;
            foreach (var (go, segs) in Walk(true).ToList())
            {
                string path = null;
                foreach (var c in go.m_components.ToList())
                {
                    if (c.m_destroyed) continue;
                    if (c is Text txt && txt.enabled && UiShown(go))
                    {
                        path ??= PathText(segs);
                        sb.Append(path).Append(": ").Append((txt.text ?? "").Replace("\r\n", "\\n").Replace("\n", "\\n")).Append('\n');
                    }
                    else if (c is Button btn && btn.enabled && btn.IsInteractable() && UiShown(go))
                    {
                        path ??= PathText(segs);
                        sb.Append("[button] ").Append(path).Append('\n');
                    }
                    else if (c is BoxCollider box && box.enabled)
                    {
                        path ??= PathText(segs);
                        string at = "(?,?)";
                        if (cam != null)
                        {
                            var p = cam.WorldToScreenPoint(box.bounds.center);
                            at = "(" + (int)Math.Round(p.x, MidpointRounding.AwayFromZero) + "," + (int)Math.Round(p.y, MidpointRounding.AwayFromZero) + ")";
                        }
                        sb.Append("[collider] ").Append(path).Append(' ').Append(at).Append('\n');
                    }
                }
            }
            return sb.ToString();
        }

        /// An active object whose full path ends with PATH ("/"-separated; a leading "/" means the whole path).
        /// A step "name[i]" is the i-th (from 0) of the siblings called name, as the screen prints repeated names.
        /// When several match, the last in hierarchy order: the one drawn on top, as a click would find it.
        public static GameObject FindPath(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            bool rooted = path.StartsWith("/");
            var want = path.Trim('/').Split('/');
            GameObject found = null;
            foreach (var (go, segs) in Walk(false))
            {
                if (segs.Length < want.Length || rooted && segs.Length != want.Length) continue;
                bool ok = true;
                for (int k = 1; k <= want.Length && ok; k++)
                {
                    var w = want[want.Length - k];
                    var sg = segs[segs.Length - k];
                    ok = w == sg.name || w == sg.name + "[" + sg.index + "]";
                }
                if (ok) found = go;
            }
            return found;
        }

        static PointerEventData Pointer(GameObject go, Vector2 pos) => new PointerEventData(null)
        {
            position = pos, pressPosition = pos, button = PointerEventData.InputButton.Left, clickCount = 1,
            clickTime = Time.unscaledTime, pointerPress = go, rawPointerPress = go, pointerEnter = go, eligibleForClick = true,
            pointerCurrentRaycast = new RaycastResult { gameObject = go, screenPosition = pos },
            pointerPressRaycast = new RaycastResult { gameObject = go, screenPosition = pos }
        };

        static List<T> Handlers<T>(GameObject go) =>
            go.m_components.Where(c => !c.m_destroyed && c is T && (!(c is Behaviour b) || b.enabled)).Cast<T>().ToList();

        static void Safe(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        /// A Button's click (onClick.Invoke), false when the button is inactive or not interactable; or, on an object
        /// whose components implement IPointerClickHandler, OnPointerClick at the object's position, or with WORDS at
        /// the screen point where the first character of WORDS is drawn by the object's Text (see TextGenerator).
        public static bool Click(string path, string words = null)
        {
            var go = FindPath(path);
            if (go == null) return false;
            if (words == null)
            {
                if (Engine.FindComponent(go, typeof(Button)) is Button btn)
                {
                    if (!btn.IsActive() || !btn.IsInteractable()) return false;
                    Safe(() => btn.onClick.Invoke());
                    return true;
                }
                var hs = Handlers<IPointerClickHandler>(go);
                if (hs.Count == 0) return false;
                var pos = (Vector2)go.m_transform.position;
                var data = Pointer(go, pos);
                foreach (var h in hs) Safe(() => h.OnPointerClick(data));
                return true;
            }
            if (!(Engine.FindComponent(go, typeof(Text)) is Text text) || !text.enabled) return false;
            int index = IndexOfWords(text.text ?? "", words, text.supportRichText);
            if (index < 0) return false;
            var handlers = Handlers<IPointerClickHandler>(go);
            if (handlers.Count == 0) return false;
            var at = text.CharScreenPoint(index);
            var ev = Pointer(go, at);
            foreach (var h in handlers) Safe(() => h.OnPointerClick(ev));
            return true;
        }

        static readonly Regex s_tag = new Regex(@"</?(b|i|size|color|material|quad|a)(=[^>]*|\s[^>]*)?>");

        /// Index in the raw text of the first character of WORDS: as written, or else as shown (rich-text tags left out).
        static int IndexOfWords(string raw, string words, bool rich)
        {
            int i = raw.IndexOf(words, StringComparison.Ordinal);
            if (i >= 0 || !rich) return i;
            var shown = new StringBuilder();
            var map = new List<int>();
            int pos = 0;
            foreach (Match m in s_tag.Matches(raw))
            {
                for (; pos < m.Index; pos++) { shown.Append(raw[pos]); map.Add(pos); }
                pos = m.Index + m.Length;
            }
            for (; pos < raw.Length; pos++) { shown.Append(raw[pos]); map.Add(pos); }
            int j = shown.ToString().IndexOf(words, StringComparison.Ordinal);
            return j < 0 ? -1 : map[j];
        }

        /// A tap at screen point X,Y on PATH: OnPointerDown, OnPointerUp and OnPointerClick on its handlers
        /// (an EventTrigger runs its PointerDown, PointerUp and PointerClick entries). False when nothing handles it.
        public static bool Tap(string path, float x, float y)
        {
            var go = FindPath(path);
            if (go == null) return false;
            var pos = new Vector2(x, y);
            var data = Pointer(go, pos);
            var downs = Handlers<IPointerDownHandler>(go);
            var ups = Handlers<IPointerUpHandler>(go);
            var clicks = Handlers<IPointerClickHandler>(go);
            if (downs.Count + ups.Count + clicks.Count == 0) return false;
            foreach (var h in downs) Safe(() => h.OnPointerDown(data));
            foreach (var h in ups) Safe(() => h.OnPointerUp(data));
            foreach (var h in clicks) Safe(() => h.OnPointerClick(data));
            return true;
        }
    }

    internal static class UnityPlayerQueue
    {
        static readonly List<(string obj, string method, string message)> s_queue = new List<(string, string, string)>();

        internal static void Enqueue(string obj, string method, string message) { lock (s_queue) s_queue.Add((obj, method, message)); }

        internal static void Deliver()
        {
            (string obj, string method, string message)[] batch;
            lock (s_queue) { batch = s_queue.ToArray(); s_queue.Clear(); }
            foreach (var (obj, method, message) in batch)
            {
                var go = GameObject.Find(obj);
                if (go == null) { Debug.LogWarning("UnitySendMessage: object " + obj + " not found"); continue; }
                go.SendMessage(method, message ?? "");
            }
        }
    }
}

namespace com.unity3d.player
{
    /// The Java side's way back into the game: delivered on the next frame to GameObject.Find(name).SendMessage(method, message).
    public static class UnityPlayer
    {
        public static void UnitySendMessage(string gameObjectName, string methodName, string message) =>
            UnityEngine.UnityPlayerQueue.Enqueue(gameObjectName, methodName, message);
    }
}
