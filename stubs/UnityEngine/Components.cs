// Stand-in for the Unity engine (UnityEngine): engine components and assets (Camera, colliders and Physics, renderers, Animator, effects, audio, Canvas).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    #region assets
    public class TextAsset : Object
    {
        internal byte[] m_bytes = new byte[0];
        internal string m_text = "";
        public TextAsset() { }
        public TextAsset(string text) { m_text = text ?? ""; m_bytes = System.Text.Encoding.UTF8.GetBytes(m_text); }
        public string text => m_text;
        public byte[] bytes => m_bytes;
        public long dataSize => m_bytes.Length;
        public override string ToString() => m_text;
    }
    public class Texture : Object { public int width { get; set; } = 1; public int height { get; set; } = 1; public FilterMode filterMode { get; set; } public TextureWrapMode wrapMode { get; set; } }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D() { }
        public static Texture2D whiteTexture => new Texture2D(4, 4) { name = "UnityWhite" };
        public void SetPixel(int x, int y, Color color) { }
        public Color GetPixel(int x, int y) => Color.white;
        public void Apply() { }
        public bool LoadImage(byte[] data) => true;
        public byte[] EncodeToPNG() => new byte[0];
    }
    public class RenderTexture : Texture { public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; } }
    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; } = new Rect(0, 0, 100, 100);
        public Vector2 pivot { get; internal set; } = new Vector2(50, 50);
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(1, 1, 0));
        public float pixelsPerUnit => 100f;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name ?? "Sprite" };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot);
    }
    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }
    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source) { shader = source?.shader; color = source?.color ?? Color.white; name = source?.name; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public void SetColor(string name, Color value) { if (name == "_Color") color = value; }
        public Color GetColor(string name) => color;
        public void SetFloat(string name, float value) { }
        public float GetFloat(string name) => 0f;
        public void SetTexture(string name, Texture value) { }
        public void SetInt(string name, int value) { }
    }
    public class Mesh : Object { }
    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public int fontSize => 14;
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font(fontname);
    }
    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
        public int samples => (int)(length * frequency);
        public int frequency => 44100;
        public int channels => 2;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) { var o = (ScriptableObject)Activator.CreateInstance(type, true); o.name = type.Name; return o; }
    }
    #endregion

    #region camera
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// A camera at its transform looking along its forward; perspective by default; the screen is Screen.width x Screen.height.
    /// Camera.main: the first enabled camera on an active object tagged MainCamera, else one named "Main Camera", else the first.
    public class Camera : Behaviour
    {
        public enum MonoOrStereoscopicEye { Left = 0, Right = 1, Mono = 2 }

        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth = -1f;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                var cams = allCameras;
                return cams.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cams.FirstOrDefault(c => c.name == "Main Camera") ?? cams.FirstOrDefault();
            }
        }
        public static Camera current => main;
        public static Camera[] allCameras => Engine.FindObjects(typeof(Camera), false).Cast<Camera>().Where(c => c.enabled).ToArray();
        public static int allCamerasCount => allCameras.Length;

        public float aspect => (float)pixelWidth / pixelHeight;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public Rect pixelRect => new Rect(0, 0, pixelWidth, pixelHeight);
        public Vector3 velocity => Vector3.zero;

        float HalfHeightAt(float z) => orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var t = transform;
            var local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float hh = HalfHeightAt(local.z), hw = hh * aspect;
            if (hh == 0f) hh = hw = 1e-6f;
            float w = pixelWidth, h = pixelHeight;
            return new Vector3(w * 0.5f + local.x / hw * w * 0.5f, h * 0.5f + local.y / hh * h * 0.5f, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var t = transform;
            float hh = HalfHeightAt(position.z), hw = hh * aspect;
            float w = pixelWidth, h = pixelHeight;
            var local = new Vector3((position.x - w * 0.5f) / (w * 0.5f) * hw, (position.y - h * 0.5f) / (h * 0.5f) * hh, position.z);
            return t.position + t.rotation * local;
        }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var s = WorldToScreenPoint(position);
            return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position) => ScreenToWorldPoint(new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z));
        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        public Ray ScreenPointToRay(Vector3 pos)
        {
            var near = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
            if (orthographic) return new Ray(near, transform.forward);
            var far = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }
        public Ray ViewportPointToRay(Vector3 pos) => ScreenPointToRay(ViewportToScreenPoint(pos));
        public void Render() { }
    }
    #endregion

    #region physics
    public struct Ray
    {
        Vector3 m_Origin, m_Direction;
        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
        public Vector3 origin { get => m_Origin; set => m_Origin = value; }
        public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }
        public Vector3 GetPoint(float distance) => m_Origin + m_Direction * distance;
        public override string ToString() => "Origin: " + m_Origin + ", Dir: " + m_Direction;
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Collider collider => m_Collider;
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => m_Collider?.transform;
        public Rigidbody rigidbody => m_Collider?.GetComponent<Rigidbody>();
    }

    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct LayerMask
    {
        static readonly string[] s_names = new string[32];
        static LayerMask()
        {
            s_names[0] = "Default"; s_names[1] = "TransparentFX"; s_names[2] = "Ignore Raycast"; s_names[4] = "Water"; s_names[5] = "UI";
        }
        int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        /// Layer names are project settings, unseen here: an unknown name is registered on first use in the next free slot from 8.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (s_names)
            {
                int i = Array.IndexOf(s_names, layerName);
                if (i >= 0) return i;
                for (int s = 8; s < 32; s++) if (s_names[s] == null) { s_names[s] = layerName; return s; }
                return -1;
            }
        }
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? s_names[layer] ?? "" : "";
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Material sharedMaterial;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
        internal virtual bool Raycast(Ray ray, float maxDistance, out float distance) { distance = 0; return false; }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!Raycast(ray, maxDistance, out float d)) return false;
            hitInfo = new RaycastHit { m_Collider = this, distance = d, point = ray.GetPoint(d) };
            return true;
        }
        public Vector3 ClosestPoint(Vector3 position) => bounds.ClosestPoint(position);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        /// World-space bounds: the box's eight corners through the transform, boxed along the axes.
        public override Bounds bounds
        {
            get
            {
                var t = transform;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    var c = new Vector3(center.x + ((i & 1) == 0 ? -0.5f : 0.5f) * size.x, center.y + ((i & 2) == 0 ? -0.5f : 0.5f) * size.y, center.z + ((i & 4) == 0 ? -0.5f : 0.5f) * size.z);
                    var w = t.TransformPoint(c);
                    min = Vector3.Min(min, w); max = Vector3.Max(max, w);
                }
                var b = new Bounds();
                b.SetMinMax(min, max);
                return b;
            }
        }

        internal override bool Raycast(Ray ray, float maxDistance, out float distance)
        {
            var b = bounds;
            Vector3 min = b.min, max = b.max, o = ray.origin, d = ray.direction;
            float tmin = 0f, tmax = maxDistance;
            for (int a = 0; a < 3; a++)
            {
                float oa = a == 0 ? o.x : a == 1 ? o.y : o.z, da = a == 0 ? d.x : a == 1 ? d.y : d.z;
                float lo = a == 0 ? min.x : a == 1 ? min.y : min.z, hi = a == 0 ? max.x : a == 1 ? max.y : max.z;
                if (Math.Abs(da) < 1e-9f) { if (oa < lo || oa > hi) { distance = 0; return false; } continue; }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) { distance = 0; return false; }
            }
            distance = tmin;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public override Bounds bounds { get { var s = lossyMax() * radius * 2; return new Bounds(transform.TransformPoint(center), new Vector3(s, s, s)); } }
        float lossyMax() { var l = transform.lossyScale; return Math.Max(Math.Abs(l.x), Math.Max(Math.Abs(l.y), Math.Abs(l.z))); }
    }
    public class CapsuleCollider : Collider { public Vector3 center = Vector3.zero; public float radius = 0.5f; public float height = 2f; public int direction = 1; }
    public class MeshCollider : Collider { public Mesh sharedMesh; public bool convex; }

    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;
        public void AddForce(Vector3 force) { }
        public void AddForce(Vector3 force, ForceMode mode) { }
        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
        public void Sleep() { }
        public void WakeUp() { }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public static bool queriesHitTriggers { get; set; } = true;

        /// Casts against the enabled BoxColliders (and other colliders with bounds) on active scene objects whose layer is in the mask.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Engine.FindObjects(typeof(Collider), false).Cast<Collider>())
            {
                if (!c.enabled || c.gameObject.m_asset) continue;
                if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
                if (c.isTrigger && (q == QueryTriggerInteraction.Ignore || (q == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers))) continue;
                if (c.Raycast(ray, out var hit, maxDistance)) hits.Add(hit);
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => RaycastAll(new Ray(origin, direction), maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(ray, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
    }
    #endregion

    #region renderers
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public Material material { get; set; } = new Material((Shader)null);
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => new[] { material }; set => material = value?.FirstOrDefault(); }
        public Material[] sharedMaterials { get => materials; set => materials = value; }
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Bounds bounds => new Bounds(transform.position, Vector3.one);
    }
    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        public Vector2 size = Vector2.one;
        public SpriteDrawMode drawMode;
    }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { public Mesh mesh; public Mesh sharedMesh; }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class LineRenderer : Renderer
    {
        public int positionCount;
        public float startWidth = 1f, endWidth = 1f;
        public Color startColor = Color.white, endColor = Color.white;
        public bool useWorldSpace = true;
        internal Vector3[] m_positions = new Vector3[0];
        public void SetPosition(int index, Vector3 position) { if (m_positions.Length < positionCount) Array.Resize(ref m_positions, positionCount); if (index < m_positions.Length) m_positions[index] = position; }
        public Vector3 GetPosition(int index) => index < m_positions.Length ? m_positions[index] : Vector3.zero;
        public void SetPositions(Vector3[] positions) { m_positions = (Vector3[])positions.Clone(); positionCount = positions.Length; }
    }

    /// Records only: clears count, emitting stays as set.
    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public float startWidth = 1f, endWidth = 1f;
        public Color startColor = Color.white, endColor = Color.white;
        public bool emitting = true;
        public bool autodestruct;
        [NonSerialized] public int clearCount;
        public void Clear() => clearCount++;
    }
    #endregion

    #region animator
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
    public class RuntimeAnimatorController : Object { }
    public struct AnimatorStateInfo
    {
        internal int m_hash; internal float m_time;
        public bool IsName(string name) => Animator.StringToHash(name) == m_hash;
        public int shortNameHash => m_hash;
        public int fullPathHash => m_hash;
        public float normalizedTime => m_time;
        public float length => 1f;
        public bool loop => false;
    }

    /// Keeps its parameters (Rebind resets them). An animation event from the prefab ("Animator.event=Param,Method,seconds") fires
    /// SendMessage(Method) on the animator's object Seconds after Param is set (a trigger, or a changed bool/int/float).
    public class Animator : Behaviour
    {
        [Serializable]
        public class AnimEvent { public string parameter; public string method; public float seconds; }

        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;
        public float speed = 1f;
        public List<AnimEvent> m_events = new List<AnimEvent>();
        [NonSerialized] internal readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
        [NonSerialized] internal readonly List<(AnimEvent ev, float left)> m_pending = new List<(AnimEvent, float)>();
        [NonSerialized] bool m_ticking;
        [NonSerialized] internal int m_stateHash;
        [NonSerialized] public readonly List<string> played = new List<string>();

        public static int StringToHash(string name) { unchecked { int h = 17; foreach (var ch in name ?? "") h = h * 31 + ch; return h; } }

        void Changed(string name)
        {
            foreach (var ev in m_events)
                if (ev.parameter == name) m_pending.Add((ev, ev.seconds));
            if (m_pending.Count > 0 && !m_ticking) { m_ticking = true; Engine.s_tickers.Add(new Ticker(this)); }
        }

        sealed class Ticker : Engine.ITicker
        {
            readonly Animator m_a;
            public Ticker(Animator a) { m_a = a; }
            public bool Tick() => m_a.Tick();
        }

        bool Tick()
        {
            if (m_destroyed) { m_ticking = false; return false; }
            if (!gameObject.activeInHierarchy) { m_pending.Clear(); m_ticking = false; return false; }
            if (!enabled) return true;
            float dt = Time.deltaTime * speed;
            for (int i = 0; i < m_pending.Count; i++)
            {
                var (ev, left) = m_pending[i];
                left -= dt;
                m_pending[i] = (ev, left);
            }
            var due = m_pending.Where(p => p.left <= 1e-5f).ToList();
            m_pending.RemoveAll(p => p.left <= 1e-5f);
            foreach (var p in due) gameObject.SendMessage(p.ev.method, SendMessageOptions.DontRequireReceiver);
            if (m_pending.Count == 0) { m_ticking = false; return false; }
            return true;
        }

        void Set(string name, object value)
        {
            if (!m_params.TryGetValue(name, out var old)) old = Activator.CreateInstance(value.GetType());
            bool changed = !Equals(old, value);
            m_params[name] = value;
            if (changed) Changed(name);
        }

        public void SetBool(string name, bool value) { RememberName(name); Set(name, value); }
        public void SetBool(int id, bool value) => SetBool(NameOf(id), value);
        public bool GetBool(string name) => m_params.TryGetValue(name, out var v) && v is bool b && b;
        public bool GetBool(int id) => GetBool(NameOf(id));
        public void SetFloat(string name, float value) { RememberName(name); Set(name, value); }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => Set(name, value);
        public void SetFloat(int id, float value) => SetFloat(NameOf(id), value);
        public float GetFloat(string name) => m_params.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public float GetFloat(int id) => GetFloat(NameOf(id));
        public void SetInteger(string name, int value) { RememberName(name); Set(name, value); }
        public void SetInteger(int id, int value) => SetInteger(NameOf(id), value);
        public int GetInteger(string name) => m_params.TryGetValue(name, out var v) && v is int i ? i : 0;
        public int GetInteger(int id) => GetInteger(NameOf(id));
        public void SetTrigger(string name) { RememberName(name); m_params[name] = true; Changed(name); }
        public void SetTrigger(int id) => SetTrigger(NameOf(id));
        public void ResetTrigger(string name) => m_params.Remove(name);
        public void ResetTrigger(int id) => ResetTrigger(NameOf(id));
        public bool HasParameter(string name) => m_params.ContainsKey(name);

        [NonSerialized] readonly Dictionary<int, string> m_hashNames = new Dictionary<int, string>();
        string NameOf(int id) => m_hashNames.TryGetValue(id, out var n) ? n : id.ToString();
        internal void RememberName(string n) => m_hashNames[StringToHash(n)] = n;

        /// Back to the default state: parameters back to their defaults, pending animation events dropped.
        public void Rebind() { m_params.Clear(); m_pending.Clear(); m_stateHash = 0; }
        public void Update(float deltaTime) { }
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime) { played.Add(stateName); m_stateHash = StringToHash(stateName); Changed(stateName); }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { m_stateHash = stateNameHash; }
        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName);
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) => Play(stateName);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { m_hash = m_stateHash, m_time = 1f };
        public int layerCount => 1;
        public bool isInitialized => true;
    }

    public class Animation : Behaviour
    {
        public bool playAutomatically = true;
        [NonSerialized] public readonly List<string> played = new List<string>();
        public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = true; played.Add(""); return true; }
        public bool Play(string animation) { isPlaying = true; played.Add(animation); return true; }
        public void Stop() => isPlaying = false;
        public bool IsPlaying(string name) => isPlaying;
    }
    #endregion

    #region effects and audio
    /// Records only: Play/Stop/Clear counts and isPlaying.
    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem m_ps;
            public bool loop { get => m_ps.m_loop; set => m_ps.m_loop = value; }
            public float duration { get => m_ps.m_duration; set => m_ps.m_duration = value; }
            public Color startColor { get => m_ps.m_startColor; set => m_ps.m_startColor = value; }
            public float simulationSpeed { get; set; }
            public bool playOnAwake { get => m_ps.playOnAwake; set => m_ps.playOnAwake = value; }
        }
        public struct EmissionModule { public bool enabled { get; set; } public float rateOverTime { get; set; } }

        internal bool m_loop = true;
        internal float m_duration = 5f;
        internal Color m_startColor = Color.white;
        public bool playOnAwake = true;
        [NonSerialized] public int playCount, stopCount, clearCount, emitCount;
        [NonSerialized] bool m_playing;

        public bool isPlaying => m_playing;
        public bool isStopped => !m_playing;
        public bool isPaused => false;
        public bool isEmitting => m_playing;
        public int particleCount => 0;
        public float time { get; set; }
        public MainModule main => new MainModule { m_ps = this };
        public EmissionModule emission => new EmissionModule { enabled = true };

        public void Play() => Play(true);
        public void Play(bool withChildren) { m_playing = true; playCount++; if (withChildren) foreach (var c in Children()) c.Play(false); }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { m_playing = false; stopCount++; if (withChildren) foreach (var c in Children()) c.Stop(false); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) => Stop(withChildren);
        public void Pause() => m_playing = false;
        public void Pause(bool withChildren) => m_playing = false;
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { clearCount++; if (withChildren) foreach (var c in Children()) c.Clear(false); }
        public void Emit(int count) => emitCount += count;
        public void Simulate(float t) { }
        public bool IsAlive() => m_playing;
        public bool IsAlive(bool withChildren) => m_playing;
        IEnumerable<ParticleSystem> Children() =>
            Engine.ComponentsInChildren(gameObject, typeof(ParticleSystem), true).Cast<ParticleSystem>().Where(p => p != this).ToList();
    }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    /// Records only: what was played.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1f;
        public float pitch = 1f;
        public float time;
        public float spatialBlend;
        public int priority = 128;
        [NonSerialized] public readonly List<string> played = new List<string>();
        [NonSerialized] bool m_playing;
        public bool isPlaying => m_playing;

        public void Play() { m_playing = true; played.Add(clip?.name ?? ""); }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip clip) => played.Add(clip?.name ?? "");
        public void PlayOneShot(AudioClip clip, float volumeScale) => PlayOneShot(clip);
        public void Stop() => m_playing = false;
        public void Pause() => m_playing = false;
        public void UnPause() => m_playing = true;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
    #endregion

    #region canvas
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    public enum AdditionalCanvasShaderChannels { None = 0 }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera;
        public float planeDistance = 100f;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public bool overrideSorting;
        public bool pixelPerfect;
        public float scaleFactor = 1f;
        public float referencePixelsPerUnit = 100f;
        public AdditionalCanvasShaderChannels additionalShaderChannels;
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
        public Canvas rootCanvas { get { Canvas r = this; for (var t = transform.parent; t != null; t = t.parent) { var c = Engine.FindComponent(t.gameObject, typeof(Canvas)) as Canvas; if (c != null) r = c; } return r; } }
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    public class CanvasRenderer : Component
    {
        public bool cull;
        public void SetAlpha(float alpha) { }
        public float GetAlpha() => 1f;
        public void SetColor(Color color) { }
    }
    #endregion
}
