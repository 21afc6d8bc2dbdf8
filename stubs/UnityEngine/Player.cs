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

        /// One frame: queued UnitySendMessage calls, Start for new behaviours, Update, coroutines, animation events, due destroys.
        public static void Step(float dt) => Engine.Step(dt);

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < n; i++) Step(FrameTime);
        }

        public static void Pause(bool pause) => Engine.Broadcast("OnApplicationPause", pause);

        public static bool Quitting => Application.s_quitting;

        /// One step of an object's path: its name and, when siblings share the name, its place among them (from 0).
        record Seg(string name, int index, bool dup) { public override string ToString() => dup ? name + "[" + index + "]" : name; }

        /// Active scene objects in hierarchy order with their paths; without hidden objects (a name starting with "[",
        /// e.g. the tween library's updater) when SKIPHIDDEN.
        static IEnumerable<(GameObject go, Seg[] path)> Walk(IEnumerable<GameObject> siblings, Seg[] parent, bool skipHidden)
        {
            var live = siblings.Where(g => !g.m_destroyed).ToList();
            var seen = new Dictionary<string, int>();
            foreach (var go in live)
            {
                seen[go.m_name] = seen.TryGetValue(go.m_name, out int i) ? ++i : 0;
                if (!go.m_activeSelf || skipHidden && go.m_name.StartsWith("[")) continue;
                var path = parent.Append(new Seg(go.m_name, i, live.Count(g => g.m_name == go.m_name) > 1)).ToArray();
                yield return (go, path);
                foreach (var x in Walk(go.m_transform.m_children.Select(c => c.m_gameObject), path, skipHidden)) yield return x;
            }
        }

        /// Shown UI: no disabled Canvas above.
        static bool UiShown(GameObject go)
        {
            for (var t = go.m_transform; t != null; t = t.m_parent)
                if (t.m_gameObject.m_components.Any(c => c is Canvas cv && !cv.enabled)) return false;
            return true;
        }

        /// The console renderer. Lines, in hierarchy order (roots by creation, depth first, components in order):
        ///   "<full path>: <text>"              an enabled Text (line breaks shown as \n)
        ///   "[button] <full path>"             an enabled Button
        ///   "[collider] <full path> (<x>,<y>)" an enabled BoxCollider, at its centre's screen point through the camera
        public static string Screen()
        {
            var sb = new StringBuilder();
            var cam = Camera.Main;
            foreach (var (go, segs) in Walk(Engine.Roots(), new Seg[0], true).ToList())
            {
                string path = string.Join("/", segs.Select(x => x.ToString()));
                foreach (var c in go.m_components.Where(c => !c.m_destroyed).ToList())
                {
                    if (c is Text txt && txt.enabled && UiShown(go))
                        sb.Append(path).Append(": ").Append(txt.text.Replace("\r\n", "\\n").Replace("\n", "\\n")).Append('\n');
                    else if (c is Button btn && btn.enabled && UiShown(go))
                        sb.Append("[button] ").Append(path).Append('\n');
                    else if (c is BoxCollider box && box.enabled)
                    {
                        box.WorldBox(out var min, out var max);
                        var p = cam?.WorldToScreenPoint((min + max) * 0.5f);
                        string at = p == null ? "(?,?)" : "(" + (int)Math.Round(p.Value.x, MidpointRounding.AwayFromZero) + "," + (int)Math.Round(p.Value.y, MidpointRounding.AwayFromZero) + ")";
                        sb.Append("[collider] ").Append(path).Append(' ').Append(at).Append('\n');
                    }
                }
            }
            return sb.ToString();
        }

        /// An active object whose full path ends with PATH ("/"-separated; a leading "/" means the whole path). A step "name[i]" is
        /// the i-th (from 0) of the siblings called name, as the screen prints them; a plain name matches any of them.
        /// When several match, the last in hierarchy order: the one drawn on top, as a click would find it.
        public static GameObject FindPath(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var want = path.Trim('/').Split('/');
            GameObject found = null;
            foreach (var (go, segs) in Walk(Engine.Roots(), new Seg[0], false))
            {
                if (segs.Length < want.Length || path.StartsWith("/") && segs.Length != want.Length) continue;
                var tail = segs.Skip(segs.Length - want.Length).ToArray();
                if (want.Select((w, k) => w == tail[k].name || w == tail[k].name + "[" + tail[k].index + "]").All(b => b)) found = go;
            }
            return found;
        }

        static List<T> Handlers<T>(GameObject go) => go.m_components.Where(c => !c.m_destroyed && c is T && (!(c is Behaviour b) || b.enabled)).Cast<T>().ToList();

        static void Safe(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        /// A Button's click (onClick.Invoke), false when the button is inactive or disabled; or, on an object whose components
        /// implement IPointerClickHandler, OnPointerClick at the object's position, or with WORDS at the screen point where the
        /// first character of WORDS is drawn by the object's Text (see TextGenerator).
        public static bool Click(string path, string words = null)
        {
            var go = FindPath(path);
            if (go == null) return false;
            if (words == null && Engine.FindComponent(go, typeof(Button)) is Button btn)
            {
                if (!btn.IsActive()) return false;
                Safe(() => btn.onClick.Invoke());
                return true;
            }
            var data = new PointerEventData { position = go.m_transform.position };
            if (words != null)
            {
                if (!(Engine.FindComponent(go, typeof(Text)) is Text text) || !text.enabled) return false;
                int index = IndexOfWords(text.text, words);
                if (index < 0) return false;
                data.position = text.CharScreenPoint(index);
            }
            var handlers = Handlers<IPointerClickHandler>(go);
            foreach (var h in handlers) Safe(() => h.OnPointerClick(data));
            return handlers.Count > 0;
        }

        /// Index in the raw text of the first character of WORDS: as written, or else as shown (rich-text tags left out).
        static int IndexOfWords(string raw, string words)
        {
            int i = raw.IndexOf(words, StringComparison.Ordinal);
            if (i >= 0) return i;
            var map = Enumerable.Range(0, raw.Length).ToList();
            foreach (Match m in TextGenerator.s_tag.Matches(raw)) map.RemoveAll(k => k >= m.Index && k < m.Index + m.Length);
            int j = new string(map.Select(k => raw[k]).ToArray()).IndexOf(words, StringComparison.Ordinal);
            return j < 0 ? -1 : map[j];
        }

        /// A pointer release at screen point X,Y on PATH: OnPointerUp on its handlers (an EventTrigger runs its PointerUp entries).
        public static bool Tap(string path, float x, float y)
        {
            var go = FindPath(path);
            var handlers = go == null ? new List<IPointerUpHandler>() : Handlers<IPointerUpHandler>(go);
            var data = new PointerEventData { position = new Vector2(x, y) };
            foreach (var h in handlers) Safe(() => h.OnPointerUp(data));
            return handlers.Count > 0;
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
                var go = Engine.FindByName(obj);
                if (go == null) Debug.LogWarning("UnitySendMessage: object " + obj + " not found");
                else Engine.SendMessage(go, method, message ?? "", true);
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
