// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] internal string m_name;

        public virtual string name { get => m_name; set => m_name = value; }
        public override bool Equals(object other) => other is Object o ? this == o : other == null && m_destroyed;
        public override int GetHashCode() => base.GetHashCode();
        /// A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.m_destroyed, bn = b is null || b.m_destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent);
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            Engine.FindObjects(typeof(T), includeInactive).Cast<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_components = new List<Component>();
        [NonSerialized] internal Transform m_transform;
        [NonSerialized] internal bool m_activeSelf = true;
        [NonSerialized] internal bool m_asset;

        /// <summary>
        /// Every object made here gets a RectTransform as its transform (see InitGameObject),
        /// whereas Unity gives a plain Transform to any object outside UI.
        /// </summary>
        public GameObject(string name) { m_name = name; Engine.InitGameObject(this); }

        public Transform transform => m_transform;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_destroyed || m_activeSelf == value) return;
            bool before = activeInHierarchy;
            m_activeSelf = value;
            if (before != activeInHierarchy) Engine.HierarchyActiveChanged(this);
        }

        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T), true);

        /// An engine type missing here is added blank (scenes and art are missing); a project script is not.
        public T GetComponent<T>()
        {
            var c = Engine.FindComponent(this, typeof(T));
            if (c == null && typeof(T).Assembly == typeof(Engine).Assembly && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
                c = Engine.AddComponent(this, typeof(T), true);
            return (T)(object)c;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.m_transform;
        public override string name { get => m_gameObject?.name; set => m_gameObject.name = value; }
        /// <summary>
        /// Read-only in this stub; Unity's Component.tag can also be set, which changes the
        /// object's tag.
        /// </summary>
        public string tag => m_gameObject.tag;
        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled == value) return; m_enabled = value; if (this is MonoBehaviour mb) Engine.SyncEnable(mb); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awakened, m_started, m_enableState;
        [NonSerialized] internal Action m_update;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_done = true; }
    }
}
