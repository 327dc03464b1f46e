/*
 * Makes the agent wander among the WPoints list. After a one-second wait at start it heads to a
 * random point. Each reached or invalid destination then picks another. The event subscriptions
 * follow the component's enabled state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pathfinding.RVO;
using Pathfinding;

/** Simple demonstration class for how to control an agent */
[RequireComponent(typeof(PolyNavAgent))]
public class MoveBetween : MonoBehaviour
{
    PolyNavAgent _agent;
    public List<Vector2> WPoints = new List<Vector2>();
    public PolyNavAgent agent
    {
        get
        {
            if (!_agent)
            {
                _agent = GetComponent<PolyNavAgent>();
            }
            return _agent;
        }
    }

    void OnEnable()
    {
        agent.OnDestinationReached += MoveRandom;
        agent.OnDestinationInvalid += MoveRandom;
    }

    void OnDisable()
    {
        agent.OnDestinationReached -= MoveRandom;
        agent.OnDestinationInvalid -= MoveRandom;
    }

    // Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1.0f);
        // With no points set, no first move is started.
        if (WPoints.Count > 0)
            MoveRandom();
    }
    void MoveRandom()
    {
        // Random.Range with ints excludes the upper bound, so the index runs from 0 to Count - 1.
        // The same point can be picked twice in a row.
        agent.SetDestination(WPoints[Random.Range(0, WPoints.Count)]);
    }
    void OnDrawGizmosSelected()
    {
        for (int i = 0; i < WPoints.Count; i++)
            Gizmos.DrawSphere(WPoints[i], 0.05f);
    }
}
