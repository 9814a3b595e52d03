// Stand-in for the Unity engine's Transform and RectTransform: parent and children, positions,
// rotation, scale and sibling order. A plain stand-in, not the engine: only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        internal Transform() { }

        public Transform parent
        {
            get { return parentTr; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                var t = this;
                while (t.parentTr != null) t = t.parentTr;
                return t;
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTr) return;
            for (var t = p; t != null; t = t.parentTr)
                if (t == this) return;
            var pos = position;
            var rot = rotation;
            bool wasActive = go.activeInHierarchy;
            if (parentTr != null) parentTr.children.Remove(this);
            parentTr = p;
            if (p != null)
            {
                p.children.Add(this);
                if (p.go.isAsset) go.isAsset = true;
            }
            // Only position and rotation are kept, and localScale stays as it was, so the world
            // scale changes under a scaled parent. Unity also adjusts localScale to keep the world
            // scale.
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            Engine.ActiveChanged(go, wasActive);
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        public Quaternion rotation
        {
            get { return parentTr == null ? localRot : parentTr.rotation * localRot; }
            set { localRot = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentTr == null ? localScl : Vector3.Scale(parentTr.lossyScale, localScl); }
        }

        public Vector3 position
        {
            get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
            set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
        }

        /// <summary>
        /// Setting up turns only about the z axis, by the angle between (0,1) and the new vector's
        /// x and y. Unity's setter uses a full 3D from-to rotation, so a z component counts there.
        /// </summary>
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = FromTo(Vector3.up, value); } }

        static Quaternion FromTo(Vector3 from, Vector3 to)
        {
            float angle = Mathf.Atan2(to.y, to.x) - Mathf.Atan2(from.y, from.x);
            return Quaternion.AngleAxis(angle * Mathf.Rad2Deg, Vector3.forward);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            var world = localRot * Vector3.Scale(localScl, p) + localPos;
            return parentTr == null ? world : parentTr.TransformPoint(world);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTr != null) p = parentTr.InverseTransformPoint(p);
            var v = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void SetAsLastSibling() { if (parentTr != null) SetSiblingIndex(parentTr.children.Count - 1); }

        public void SetSiblingIndex(int index)
        {
            // A transform without a parent keeps its place and the call does nothing, whereas
            // Unity reorders root objects among the scene's roots.
            if (parentTr == null) return;
            var list = parentTr.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        /// <summary>Finds a child by name, or by a path "A/B" below this transform, active or not.</summary>
        public Transform Find(string n)
        {
            var parts = n.Split('/');
            var t = this;
            foreach (var part in parts)
            {
                Transform next = null;
                foreach (var c in t.children)
                    if (c.go.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        /// <summary>Whether this object is NAME, or ends the path NAME ("A/B": B under a parent A).</summary>
        internal bool Matches(string path)
        {
            var parts = path.Split('/');
            var t = this;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.go.name != parts[i]) return false;
                t = t.parentTr;
            }
            return true;
        }

        /// <summary>This object and its descendants, depth first.</summary>
        internal IEnumerable<GameObject> Walk(bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) yield break;
            yield return go;
            foreach (var c in children.ToArray())
            {
                if (c.go.destroyed || (!includeInactive && !c.go.activeFlag)) continue;
                foreach (var g in c.Walk(includeInactive)) yield return g;
            }
        }

        /// <summary>The path of names from the root, "A/B/C".</summary>
        public string Path() { return parentTr == null ? go.name : parentTr.Path() + "/" + go.name; }
    }

    public class RectTransform : Transform
    {
        internal RectTransform() { }

        public Vector2 anchoredPosition
        {
            // Reads and writes localPosition directly, whereas Unity measures the anchored
            // position from the anchors, not from the parent's origin.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }
}
