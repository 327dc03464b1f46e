// Stands in for PolyNav's map (PolyNav2D). The walkable area is the box of this object's BoxCollider2D
// (none: no bounds) less the boxes of the BoxCollider2Ds on its children (obstacles). A path request
// links start, end and the corners of each obstacle (pushed out by padding) wherever a straight line
// runs free, and runs src/AStar.cs over those nodes as a coroutine.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PolyNav2D : MonoBehaviour
{
    public class PathNode : IHeapItem<PathNode>
    {
        public Vector2 pos;
        public List<int> links = new List<int>();
        public float gCost, hCost;
        public PathNode parent;
        public float fCost => gCost + hCost;
        public int HeapIndex { get; set; } = -1;
        public PathNode(Vector2 pos) { this.pos = pos; }

        public int CompareTo(PathNode other)
        {
            int c = fCost.CompareTo(other.fCost);
            return c != 0 ? c : hCost.CompareTo(other.hCost);
        }
    }

    const float padding = 0.5f;
    internal static PolyNav2D current;

    void Awake() { current = this; }

    // Calls back with the path (start first, end last) and true, or an empty path and false.
    internal void FindPath(Vector2 start, Vector2 end, MonoBehaviour runner, Action<Vector2[], bool> callback)
    {
        var own = GetComponent<BoxCollider2D>();
        Bounds? area = own != null ? own.bounds : (Bounds?)null;
        var boxes = new List<Bounds>();
        foreach (var c in GetComponentsInChildren<BoxCollider2D>())
            if (c != own) boxes.Add(c.bounds);

        var nodes = new List<PathNode> { new PathNode(start), new PathNode(end) };
        foreach (var b in boxes)
        {
            Vector2 lo = b.min, hi = b.max;
            foreach (var p in new[] { new Vector2(lo.x - padding, lo.y - padding), new Vector2(hi.x + padding, lo.y - padding),
                                      new Vector2(lo.x - padding, hi.y + padding), new Vector2(hi.x + padding, hi.y + padding) })
                if (Free(p, area, boxes)) nodes.Add(new PathNode(p));
        }
        bool endOk = Free(end, area, boxes);
        for (int i = 0; i < nodes.Count; i++)
            for (int j = i + 1; j < nodes.Count; j++)
                if ((endOk || (i != 1 && j != 1)) && Clear(nodes[i].pos, nodes[j].pos, boxes, i == 0))
                {
                    nodes[i].links.Add(j);
                    nodes[j].links.Add(i);
                }
        runner.StartCoroutine(AStar.CalculatePath(nodes[0], nodes[1], nodes.ToArray(), callback));
    }

    static bool Free(Vector2 p, Bounds? area, List<Bounds> boxes)
    {
        if (area.HasValue && !In(area.Value, p)) return false;
        foreach (var b in boxes) if (In(b, p)) return false;
        return true;
    }

    static bool In(Bounds b, Vector2 p) => p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;

    // True when the segment a-b crosses no obstacle box (from the start, the box it stands in is left out).
    static bool Clear(Vector2 a, Vector2 b, List<Bounds> boxes, bool fromStart)
    {
        foreach (var box in boxes)
        {
            if (fromStart && In(box, a)) continue;
            float t0 = 0, t1 = 1;
            if (Clip(a.x, b.x - a.x, box.min.x, box.max.x, ref t0, ref t1) &&
                Clip(a.y, b.y - a.y, box.min.y, box.max.y, ref t0, ref t1) && t1 > t0) return false;
        }
        return true;
    }

    // Narrows [t0, t1] to where a + t*d lies within [lo, hi] on one axis; false when it never does.
    static bool Clip(float a, float d, float lo, float hi, ref float t0, ref float t1)
    {
        if (Math.Abs(d) < 1e-6f) return a > lo && a < hi;
        float u = (lo - a) / d, v = (hi - a) / d;
        if (u > v) { float s = u; u = v; v = s; }
        t0 = Math.Max(t0, u);
        t1 = Math.Min(t1, v);
        return t0 <= t1;
    }
}
