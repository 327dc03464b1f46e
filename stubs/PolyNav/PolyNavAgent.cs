// Stands in for PolyNav's agent (PolyNavAgent): SetDestination asks the PolyNav2D map for a path, the
// agent then walks it each frame at maxSpeed and raises OnDestinationReached, or OnDestinationInvalid
// when no path exists; Stop halts it.
using System;
using UnityEngine;

public class PolyNavAgent : MonoBehaviour
{
    public float maxSpeed = 3.5f;
    public event Action OnDestinationReached;
    public event Action OnDestinationInvalid;

    Vector2[] path;
    int index, requested, applied;

    public void SetDestination(Vector2 goal)
    {
        PolyNav2D map = PolyNav2D.current;
        if (map == null) { Debug.LogWarning("PolyNavAgent: no PolyNav2D map"); return; }
        int id = ++requested;
        map.FindPath(transform.position, goal, this, (p, ok) => Arrive(id, p, ok));
    }

    void Arrive(int id, Vector2[] p, bool ok)
    {
        if (id <= applied) return;
        applied = id;
        path = ok ? p : null;
        index = ok && p.Length > 1 ? 1 : 0; // p[0] is where the agent stood when it asked
        if (!ok && OnDestinationInvalid != null) OnDestinationInvalid();
    }

    public void Stop()
    {
        path = null;
        applied = requested;
    }

    void OnDisable() { Stop(); }

    void Update()
    {
        if (path == null) return;
        Vector3 at = transform.position;
        Vector2 pos = at;
        float step = maxSpeed * Time.deltaTime;
        while (step > 0 && index < path.Length)
        {
            Vector2 to = path[index] - pos;
            float d = to.magnitude;
            if (d <= step) { pos = path[index++]; step -= d; }
            else { pos += to * (step / d); step = 0; }
        }
        transform.position = new Vector3(pos.x, pos.y, at.z);
        if (index >= path.Length)
        {
            path = null;
            if (OnDestinationReached != null) OnDestinationReached();
        }
    }
}
