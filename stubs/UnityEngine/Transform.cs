// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform (every GameObject gets a RectTransform here).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [System.NonSerialized] internal Transform m_parent;
        [System.NonSerialized] internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
        public Vector3 localScale { get => m_localScale; set => m_localScale = value; }
        public Vector3 localEulerAngles { get => m_localRotation.eulerAngles; set => m_localRotation = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition);
            set => m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation;
            set => m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        internal Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value, Vector3.up); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Transform parent => m_parent;

        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p) => Div(Quaternion.Inverse(rotation) * (p - position), lossyScale);

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            for (var p = newParent; p != null; p = p.m_parent) if (p == this) return;
            if (newParent == m_parent) return;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            bool wasActive = m_gameObject.activeInHierarchy;
            m_parent?.m_children.Remove(this);
            m_parent = newParent;
            newParent?.m_children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                localScale = newParent == null ? ws : Div(ws, newParent.lossyScale);
            }
            if (wasActive != m_gameObject.activeInHierarchy) Engine.HierarchyActiveChanged(m_gameObject);
        }

        public Transform GetChild(int index) => m_children[index];

        /// Finds a child by "/"-separated path; missing children are made as blank active placeholders (scene art is missing).
        public Transform Find(string n)
        {
            var cur = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                var next = cur.m_children.Find(c => c.m_gameObject.m_name == part);
                // Unity's Find returns null for a missing child, whereas this stub builds the
                // child, so callers never get null.
                if (next == null)
                {
                    if (cur.m_gameObject.m_asset) Engine.s_assetDepth++;
                    next = new GameObject(part).m_transform;
                    if (cur.m_gameObject.m_asset) Engine.s_assetDepth--;
                    next.SetParent(cur, false);
                }
                cur = next;
            }
            return cur;
        }

        public IEnumerator GetEnumerator() => m_children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get => new Vector2(m_localPosition.x, m_localPosition.y);
            set => m_localPosition = new Vector3(value.x, value.y, m_localPosition.z);
        }
        /// The pivot is the centre.
        public Rect rect => new Rect(-0.5f * sizeDelta.x, -0.5f * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }

    /// UI is an overlay canvas here: a RectTransform's world units are screen pixels, so the camera is not used.
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            return true;
        }
    }
}
