// Stand-in for the Unity engine's Transform and RectTransform: the hierarchy, names and
// position, rotation and scale (local and world). Every object gets a RectTransform, so the
// casts the uGUI scripts make hold.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => m_parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            m_parent?.children.Remove(this);
            m_parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (p != null && p.gameObject.asset != gameObject.asset) Engine.SetAsset(gameObject, p.gameObject.asset);
            Engine.Refresh(gameObject);
        }
        static float Div(float a, float b) => b == 0 ? a : a / b;

        public Vector3 position
        {
            get => m_parent == null ? localPosition : m_parent.TransformPoint(localPosition);
            set => localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_parent == null ? localRotation : m_parent.rotation * localRotation;
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }

        public void Translate(Vector3 v) => position += rotation * v;
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self) Rotate(axis, angle);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public bool IsChildOf(Transform p)
        {
            for (var t = this; t != null; t = t.m_parent) if (t == p) return true;
            return false;
        }
        public void SetSiblingIndex(int index)
        {
            if (m_parent == null) return;
            m_parent.children.Remove(this);
            m_parent.children.Insert(Mathf.Clamp(index, 0, m_parent.children.Count), this);
        }

        /// <summary>Finds a child by name or path; under scene content a miss gives a placeholder.</summary>
        public Transform Find(string path)
        {
            var t = FindOnly(path);
            if (t != null || !gameObject.inScene) return t;
            t = this;
            // Unlike Unity, which returns null, each missing part is made as a placeholder child
            // here, so later parts search under it.
            foreach (var part in path.Split('/'))
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed) ?? Engine.Placeholder(part, t).transform;
            return t;
        }
        public Transform FindChild(string path) => Find(path);

        internal Transform FindOnly(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                if (part == "..") { t = t.m_parent; if (t == null) return null; continue; }
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }

        internal IEnumerable<Transform> Subtree()
        {
            yield return this;
            foreach (var c in children.ToArray())
                foreach (var d in c.Subtree()) yield return d;
        }
    }

    public class RectTransform : Transform
    {
        public enum Edge { Left, Right, Top, Bottom }
        public Vector2 anchorMin, anchorMax = Vector2.one, sizeDelta = new Vector2(100, 100), anchoredPosition, pivot = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Takes sizeDelta as the whole size and ignores the anchors and the parent; in Unity the
        /// rect also spans the parent's size between the anchors.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            // Anchors and pivot stay as they are; Unity also moves the anchors to the chosen edge.
            if (edge == Edge.Left || edge == Edge.Right) { sizeDelta.x = size; anchoredPosition.x = edge == Edge.Left ? inset : -inset; }
            else { sizeDelta.y = size; anchoredPosition.y = edge == Edge.Bottom ? inset : -inset; }
        }
    }
}
