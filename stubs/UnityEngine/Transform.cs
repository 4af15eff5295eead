// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy and local/world placement,
// computed by plain maths (no renderer). RectTransform keeps its layout fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;

        internal void TakeOver(Transform old)
        {
            go = old.go; lp = old.lp; lr = old.lr; ls = old.ls; parentT = old.parentT;
            children.AddRange(old.children);
            foreach (var c in children) c.parentT = this;
            if (parentT != null) parentT.children[parentT.children.IndexOf(old)] = this;
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (var c in children.ToArray())
                foreach (var d in c.SelfAndDescendants()) yield return d;
        }

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        /// <summary>In a lenient object a missing child is made blank.</summary>
        public Transform GetChild(int index)
        {
            while (go.lenient && index >= children.Count && index < 64) PlayerLoop.Blank("child" + children.Count, this);
            return children[index];
        }
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentT) if (t == p) return true; return false; }
        public bool hasChanged { get; set; }

        internal void SetParentRaw(Transform p)
        {
            if (parentT != null) parentT.children.Remove(this);
            else PlayerLoop.Roots.Remove(go);
            parentT = p;
            if (p != null) p.children.Add(this);
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            bool wasActive = go.activeInHierarchy;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            SetParentRaw(p);
            if (p == null) PlayerLoop.Roots.Add(go);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (wasActive != go.activeInHierarchy) PlayerLoop.ActiveChanged(go, !wasActive);
        }
        static float Div(float a, float b) => b == 0 ? a : a / b;

        public int GetSiblingIndex() => parentT == null ? PlayerLoop.Roots.IndexOf(go) : parentT.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place here, whereas Unity reorders the scene's roots.
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(Math.Max(0, Math.Min(index, parentT.children.Count)), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null); }

        /// <summary>Finds a descendant by a path of child names ("a/b"). In a lenient object a missing path is made blank.</summary>
        public Transform Find(string n) => Find(n, true);

        internal Transform Find(string n, bool make)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                var next = t.children.FirstOrDefault(c => c.go.name == part);
                if (next == null)
                {
                    if (!t.go.lenient || !make) return null;
                    next = PlayerLoop.Blank(part, t).transform;
                }
                t = next;
            }
            return t;
        }
        public Transform FindChild(string n) => Find(n);

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);

        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        public Vector3 TransformPoint(Vector3 p) { var r = this; var v = p; while (r != null) { v = r.lr * Vector3.Scale(r.ls, v) + r.lp; r = r.parentT; } return v; }
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = parentT == null ? p : parentT.InverseTransformPoint(p);
            v = Quaternion.Inverse(lr) * (v - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        public Vector3 TransformVector(Vector3 v) => TransformPoint(v) - TransformPoint(Vector3.zero);

        public void Translate(Vector3 t, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? TransformDirection(t) : t;
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);
        public void Translate(Vector3 t, Transform relativeTo) => position += relativeTo == null ? t : relativeTo.TransformDirection(t);
        public void Rotate(Vector3 euler, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(euler);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Rotate(Quaternion.AngleAxis(angle, axis).eulerAngles, relativeTo);
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
        public void LookAt(Transform target) => LookAt(target.position);
        public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public enum Edge { Left, Right, Top, Bottom }

        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);

        internal void CopyRect(RectTransform o) { anchorMin = o.anchorMin; anchorMax = o.anchorMax; pivot = o.pivot; sizeDelta = o.sizeDelta; }

        /// <summary>
        /// Equal to localPosition in this stub, whereas Unity measures from the anchor reference
        /// point, so the two differ once anchors are away from the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition { get => new Vector2(localPosition.x, localPosition.y); set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
        /// <summary>
        /// The size is sizeDelta alone, and SetSizeWithCurrentAnchors sets it directly, whereas
        /// Unity adds the anchor spread times the parent size, so stretched anchors give other
        /// results here.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set { var d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
        }
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) sizeDelta = new Vector2(size, sizeDelta.y);
            else sizeDelta = new Vector2(sizeDelta.x, size);
        }
        /// <summary>
        /// The inset is ignored and the anchors are left unchanged, whereas Unity moves the anchors
        /// to that edge and places the rect at the inset.
        /// </summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size) =>
            SetSizeWithCurrentAnchors(edge == Edge.Left || edge == Edge.Right ? Axis.Horizontal : Axis.Vertical, size);
        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }
        public void GetLocalCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin); corners[1] = new Vector3(r.xMin, r.yMax);
            corners[2] = new Vector3(r.xMax, r.yMax); corners[3] = new Vector3(r.xMax, r.yMin);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>A screen point in the rect's local space: through the camera when one is given, else with the screen's centre as the origin of an overlay canvas.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var world = cam != null ? cam.ScreenToWorldPoint(screenPoint) : new Vector3(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f, 0);
            localPoint = rect.InverseTransformPoint(world);
            // Always true in this stub, whereas Unity returns false when the ray misses the rect's
            // plane.
            return true;
        }

        /// <summary>A screen point on the rect's plane: through the camera when one is given, else as the event system maps its canvas.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = cam != null ? cam.ScreenToWorldPoint(screenPoint) : EventSystems.ScreenRect.ToWorld(rect, screenPoint);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => EventSystems.ScreenRect.Contains(rect, screenPoint);
    }
}
