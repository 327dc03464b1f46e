// Stands in for UnityEngine's 2D physics: colliders' world bounds, Physics2D.OverlapCircleAll,
// Rigidbody2D.MovePosition; and the rendering side: SpriteRenderer, Camera.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        protected abstract Vector2 Extent(Vector3 scale);
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 e = Extent(new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), 1));
                // Ignores rotation and offset, unlike Unity, whose bounds enclose the rotated,
                // offset shape.
                return new Bounds(transform.position, new Vector3(e.x * 2, e.y * 2, 0));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        protected override Vector2 Extent(Vector3 s) { return new Vector2(size.x * s.x / 2, size.y * s.y / 2); }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        protected override Vector2 Extent(Vector3 s) { float r = radius * System.Math.Max(s.x, s.y); return new Vector2(r, r); }
    }

    public static class Physics2D
    {
        // every enabled collider on an active object whose bounds touch the circle
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            var hits = new List<Collider2D>();
            foreach (GameObject go in Engine.All())
                if (go.activeInHierarchy)
                    foreach (Component c in go.comps)
                        if (c is Collider2D col && col.enabled)
                        {
                            Bounds b = col.bounds;
                            // Tests each collider's box, so a circle collider hits as a square,
                            // unlike Unity, which tests the real shape.
                            float dx = System.Math.Max(Mathf.Abs(point.x - b.center.x) - b.extents.x, 0);
                            float dy = System.Math.Max(Mathf.Abs(point.y - b.center.y) - b.extents.y, 0);
                            if (dx * dx + dy * dy <= radius * radius) hits.Add(col);
                        }
            return hits.ToArray();
        }
    }

    public class Rigidbody2D : Component
    {
        public void MovePosition(Vector2 position)
        {
            // Moves at once; Unity moves the body in the next physics step.
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = new Vector2(1, 1);
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Fixed here, settable in Unity; the conversions below also ignore the camera's rotation.
        /// </summary>
        const float orthographicSize = 5f;

        // the enabled Camera on the active object tagged MainCamera
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.All())
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (Component c in go.comps) if (c is Camera cam && cam.enabled) return cam;
                return null;
            }
        }

        // orthographic: the camera's view of 2 * orthographicSize world units spans the screen height
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float k = Screen.height / (2 * orthographicSize);
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * k + Screen.width / 2f, (p.y - c.y) * k + Screen.height / 2f, p.z - c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float k = Screen.height / (2 * orthographicSize);
            Vector3 c = transform.position;
            return new Vector3((s.x - Screen.width / 2f) / k + c.x, (s.y - Screen.height / 2f) / k + c.y, s.z + c.z);
        }
    }
}
