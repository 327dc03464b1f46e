/*
 * Moves a fish by a flocking model built on 2D physics neighbour queries. From Start, CalForce
 * runs on a timer every checkInterval seconds and rebuilds sumForce from separation within 0.15,
 * alignment within 5 and a steer toward targetTrans. Update, only while a fight runs, turns that
 * force into acceleration through m, adds it to velocity and eases the facing toward velocity. It
 * then moves forward in world space. The force changes in steps while the motion updates every
 * frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FishGroupAI : MonoBehaviour
{
    public Transform targetTrans;
    private Vector2 startVeloctiry;
    private float speed = 5f;
    private float rotateSpeed = 3f;
    private Vector2 velocity = Vector2.up;
    public Vector2 sumForce = Vector2.zero;
    private Vector2 lastSumForce = Vector2.zero;
    private float m = 0.2f;
    private float separationDistance = 0.15f;
    public List<GameObject> separationNeighbors = new List<GameObject>();
    public Vector2 separationForce = Vector2.zero;
    private float separationWeight = 0.05f;
    private float alignmentDistance = 5f;
    public List<GameObject> alignmentNeighbors = new List<GameObject>();
    public Vector2 alignmentForce = Vector2.zero;
    private float alignmentWeight = 0.1f;
    public Vector2 cohesionForce = Vector2.zero;
    private float cohesionWeight = 0.1f;
    public float checkInterval = 0.1f;

    void Start()
    {
        startVeloctiry = velocity;
        // InvokeRepeating finds the method by name, so renaming CalForce stops the updates. The
        // first call happens immediately, so targetTrans must already be set.
        InvokeRepeating("CalForce", 0, checkInterval);
    }

    void CalForce()
    {
        sumForce = Vector2.zero;

        separationForce = Vector2.zero;
        alignmentForce = Vector2.zero;
        cohesionForce = Vector2.zero;


        separationNeighbors.Clear();
        // Every collider in range counts whatever its tag or layer; only this object's own
        // collider is skipped.
        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, separationDistance);
        foreach (Collider2D col in cols)
        {
            if (col != null)
            {
                if (!col.gameObject.Equals(this.gameObject))
                {
                    separationNeighbors.Add(col.gameObject);
                }
            }
        }

        foreach (GameObject go in separationNeighbors)
        {
            Vector2 dir = this.transform.position - go.transform.position;
            if (dir.magnitude == 0)
            {
                separationForce += dir.normalized;
            }
            else
            {
                separationForce += dir.normalized;
            }
        }

        if (separationNeighbors.Count > 0)
        {
            separationForce *= separationWeight;
            sumForce += separationForce;
        }


        alignmentNeighbors.Clear();
        cols = Physics2D.OverlapCircleAll(transform.position, alignmentDistance);
        foreach (Collider2D col in cols)
        {
            if (col != null)
            {
                if (!col.gameObject.Equals(this.gameObject))
                {
                    alignmentNeighbors.Add(col.gameObject);
                }
            }
        }

        Vector3 dirSum = Vector3.zero;
        foreach (GameObject go in alignmentNeighbors)
        {
            dirSum += go.transform.up;
        }

        if (alignmentNeighbors.Count > 0)
        {
            // Alignment is the neighbours' average up minus this fish's up, so it is zero when all
            // face the same way. For example, an average of (0,1) with own up (1,0) gives (−1,1) ×
            // 0.1.
            dirSum /= alignmentNeighbors.Count;
            alignmentForce = dirSum - this.transform.up;
            alignmentForce *= alignmentWeight;
            sumForce += alignmentForce;
        }

        if (alignmentNeighbors.Count > 0)
        {
            if (separationNeighbors.Count < 0 || separationForce.magnitude > 0f)
            {
                // Cohesion pulls toward the target rather than the neighbours' centre, scaled by
                // current speed and then weight. It is added only when separation produced a
                // nonzero force.
                Vector3 centerDir = targetTrans.position - this.transform.position;
                cohesionForce += (Vector2)(centerDir.normalized * velocity.magnitude) * Vector2.one;
                cohesionForce *= cohesionWeight;
                sumForce += cohesionForce;
            }
        }

        // This steer of 0.2 × (target direction − own up) is always added, so the fish turns
        // toward the target even when it has no neighbours.
        Vector3 dirCenter = targetTrans.position - this.transform.position;
        Vector2 cCF = (dirCenter.normalized - this.transform.up) * 0.2f;
        sumForce += cCF;
    }

    void Update()
    {
        if (!GameManager.Instance.isFight)
        {
            return;
        }

        // With m = 0.2, acceleration is five times the force.
        Vector2 acceleration = sumForce / m;
        velocity += acceleration * Time.deltaTime;
        // The facing eases toward velocity's direction, and the move uses velocity's length along
        // that eased facing, so heading and speed are applied separately.
        this.transform.up = Vector3.Lerp(this.transform.up, new Vector3(velocity.x, velocity.y, 0),
            rotateSpeed * Time.deltaTime);
        this.transform.Translate(this.transform.up * velocity.magnitude * Time.deltaTime, Space.World);
    }
}
