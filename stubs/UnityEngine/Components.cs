// Stand-in for the Unity engine (UnityEngine): engine components and assets (Camera, colliders and Physics, renderers, Animator, effects, audio, Canvas).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object { internal string m_text = ""; public string text => m_text; }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    /// A perspective camera at its transform looking along its forward; the screen is Screen.width x Screen.height.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// The first enabled camera on an active object (Unity's Camera.main; there is one camera here).
        internal static Camera Main => Engine.FindObjects(typeof(Camera), false).Cast<Camera>().FirstOrDefault(c => c.enabled);

        float HalfHeightAt(float z) => z * MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        float Aspect => (float)Screen.width / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float hh = HalfHeightAt(local.z), hw = hh * Aspect;
            if (hh == 0f) hh = hw = 1e-6f;
            float w = Screen.width, h = Screen.height;
            return new Vector3(w * 0.5f + local.x / hw * w * 0.5f, h * 0.5f + local.y / hh * h * 0.5f, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float hh = HalfHeightAt(position.z), hw = hh * Aspect, w = Screen.width, h = Screen.height;
            var local = new Vector3((position.x - w * 0.5f) / (w * 0.5f) * hw, (position.y - h * 0.5f) / (h * 0.5f) * hh, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    #region physics
    public struct Ray
    {
        internal Vector3 m_Origin, m_Direction;
        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal float m_Distance;
        public Collider collider => m_Collider;
    }

    public enum QueryTriggerInteraction { UseGlobal = 0 }

    public struct LayerMask
    {
        static readonly List<string> s_names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };
        int m_Mask;
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        /// Layer names are project settings, unseen here: an unknown name is registered on first use in the next free slot from 8.
        public static int NameToLayer(string layerName)
        {
            if (!s_names.Contains(layerName)) s_names.Add(layerName);
            return s_names.IndexOf(layerName);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        /// World-space box: the eight corners through the transform, boxed along the axes.
        internal void WorldBox(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue); max = -min;
            for (int i = 0; i < 8; i++)
            {
                var w = transform.TransformPoint(new Vector3(((i & 1) - 0.5f) * size.x, ((i >> 1 & 1) - 0.5f) * size.y, ((i >> 2 & 1) - 0.5f) * size.z));
                min = Vector3.Min(min, w); max = Vector3.Max(max, w);
            }
        }

        /// Slab test of the ray against the world box; the distance where it enters.
        internal bool Raycast(Ray ray, float maxDistance, out float distance)
        {
            WorldBox(out var min, out var max);
            float[] o = { ray.m_Origin.x, ray.m_Origin.y, ray.m_Origin.z }, d = { ray.m_Direction.x, ray.m_Direction.y, ray.m_Direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            float tmin = 0f, tmax = maxDistance;
            distance = 0f;
            for (int a = 0; a < 3; a++)
            {
                if (Math.Abs(d[a]) < 1e-9f) { if (o[a] < lo[a] || o[a] > hi[a]) return false; continue; }
                float t1 = (lo[a] - o[a]) / d[a], t2 = (hi[a] - o[a]) / d[a];
                tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return true;
        }
    }

    public static class Physics
    {
        /// The nearest enabled BoxCollider on an active scene object whose layer is in the mask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            foreach (var c in Engine.FindObjects(typeof(BoxCollider), false).Cast<BoxCollider>())
                if (c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0 && c.Raycast(ray, maxDistance, out float d) && (hitInfo.m_Collider == null || d < hitInfo.m_Distance))
                    hitInfo = new RaycastHit { m_Collider = c, m_Distance = d };
            return hitInfo.m_Collider != null;
        }
    }
    #endregion

    #region renderers, effects, audio
    public class SpriteRenderer : Component { public Color color = Color.white; }

    /// Records only: how often it was cleared.
    public class TrailRenderer : Component { [NonSerialized] public int clearCount; public void Clear() => clearCount++; }

    /// Records only: how often it was played.
    public class ParticleSystem : Component { [NonSerialized] public int playCount; public void Play() => playCount++; }

    /// Records only: the names of the clips played.
    public class AudioSource : Behaviour
    {
        [NonSerialized] public readonly List<string> played = new List<string>();
        public void PlayOneShot(AudioClip clip) => played.Add(clip?.name ?? "");
    }

    public class Canvas : Behaviour { }
    #endregion

    /// Keeps its parameters (Rebind resets them). An animation event from the prefab ("Animator.event=Param,Method,Seconds") sends
    /// SendMessage(Method) to the animator's object Seconds after Param is set (a trigger, or a changed bool/float).
    public class Animator : Behaviour
    {
        [Serializable] internal class AnimEvent { public string parameter, method; public float seconds; }

        internal List<AnimEvent> m_events = new List<AnimEvent>();
        [NonSerialized] readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
        [NonSerialized] readonly List<(AnimEvent ev, float left)> m_pending = new List<(AnimEvent, float)>();

        [NonSerialized] bool m_ticking;

        void Set(string name, object value, bool trigger)
        {
            bool changed = trigger || !Equals(m_params.TryGetValue(name, out var old) ? old : Activator.CreateInstance(value.GetType()), value);
            m_params[name] = value;
            if (changed) m_pending.AddRange(m_events.Where(e => e.parameter == name).Select(e => (e, e.seconds)));
            if (m_pending.Count > 0 && !m_ticking) { m_ticking = true; Engine.s_tickers.Add(Tick); }
        }

        bool Tick()
        {
            if (m_destroyed || !gameObject.activeInHierarchy) m_pending.Clear();
            else if (!enabled) return true;
            for (int i = 0; i < m_pending.Count; i++) m_pending[i] = (m_pending[i].ev, m_pending[i].left - Time.deltaTime);
            var due = m_pending.Where(p => p.left <= 1e-5f).ToList();
            m_pending.RemoveAll(p => p.left <= 1e-5f);
            foreach (var p in due) Engine.SendMessage(gameObject, p.ev.method, null, false);
            return m_ticking = m_pending.Count > 0;
        }

        public void SetBool(string name, bool value) => Set(name, value, false);
        public void SetFloat(string name, float value) => Set(name, value, false);
        public void SetTrigger(string name) => Set(name, true, true);
        /// Back to the default state: parameters back to their defaults, pending animation events dropped.
        public void Rebind() { m_params.Clear(); m_pending.Clear(); }
    }

    /// Curves are drawn in the Inspector, unseen here: every curve is the ramp 0..1, clamped.
    [Serializable]
    public class AnimationCurve
    {
        public float Evaluate(float time) => Mathf.Clamp01(time);
    }
}
