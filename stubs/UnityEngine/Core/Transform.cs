// Stands in for UnityEngine.Transform and RectTransform: the hierarchy, local and world placement
// through the parents' position, rotation and scale, and the rect of a UI object.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Transform up_;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return up_; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 position
        {
            get { return up_ != null ? up_.TransformPoint(localPosition) : localPosition; }
            set { localPosition = up_ != null ? up_.InverseTransformPoint(value) : value; }
        }
        public Quaternion rotation
        {
            get { return up_ != null ? up_.rotation * localRotation : localRotation; }
            set { localRotation = up_ != null ? Quaternion.Inverse(up_.rotation) * value : value; }
        }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return up_ != null ? Vector3.Scale(up_.lossyScale, localScale) : localScale; } }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set
            {
                // the shortest turn that brings the up axis onto value
                Vector3 a = Vector3.up, b = value.normalized, c = Vector3.Cross(a, b);
                float w = 1f + Vector3.Dot(a, b);
                Quaternion q = w < 1e-6f ? new Quaternion(0, 0, 1, 0) : new Quaternion(c.x, c.y, c.z, w);
                float n = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
                rotation = new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
            }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return up_ != null ? up_.TransformPoint(v) : v;
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(localRotation) * ((up_ != null ? up_.InverseTransformPoint(p) : p) - localPosition);
            Vector3 s = localScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) { position += relativeTo == Space.World ? translation : rotation * translation; }
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform ch in t.children) if (ch.name == part) { next = ch; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        // every caller passes worldPositionStays false: the local placement is kept
        public void SetParent(Transform p, bool worldPositionStays)
        {
            // worldPositionStays is ignored, so true also keeps the local placement, where Unity
            // would keep the world placement instead.
            if (p == up_) return;
            GameObject g = gameObject;
            bool before = g.activeInHierarchy;
            Siblings().Remove(this);
            up_ = p;
            Siblings().Add(this);
            if (g.activeInHierarchy != before) Engine.Activate(g, !before);
        }

        // the list this transform sits in: its parent's children, or the live roots (none for an asset root)
        internal List<Transform> Siblings()
        {
            if (up_ != null) return up_.children;
            return gameObject.asset || gameObject.destroyed ? new List<Transform>() : Engine.roots;
        }
        public void SetAsLastSibling()
        {
            List<Transform> s = Siblings();
            s.Remove(this);
            s.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// Equals localPosition here; in Unity the two agree only when the anchor point lies on the
        /// parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        /// <summary>
        /// Only width is set, taken from sizeDelta; Unity's rect width equals sizeDelta.x only when
        /// the horizontal anchors coincide.
        /// </summary>
        public Rect rect { get { return new Rect { width = sizeDelta.x }; } }
    }

    public static class RectTransformUtility
    {
        // screen space overlay: a screen point is a world point
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 p = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            // Treats the rect as centred on its pivot and ignores cam; Unity's test follows the
            // pivot, so both agree only for a pivot of (0.5, 0.5).
            return Mathf.Abs(p.x) <= rect.sizeDelta.x / 2 && Mathf.Abs(p.y) <= rect.sizeDelta.y / 2;
        }
    }
}
