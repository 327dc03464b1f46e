/*
 * Runs an A* search over a node graph as a coroutine. The whole search finishes on the first step,
 * then it waits one frame and passes the result to the callback. Costs and parent links are
 * written onto the PathNode objects themselves, and RetracePath follows those parent links back
 * from the end node. Both the step cost and the estimate are straight-line Euclidean distances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static PolyNav2D;

static class AStar
{
    public static IEnumerator CalculatePath(PathNode startNode, PathNode endNode, PathNode[] allNodes, System.Action<Vector2[], bool> callback)
    {
        var openList = new Heap<PathNode>(allNodes.Length);
        var closedList = new HashSet<PathNode>();
        bool success = false;


        openList.Add(startNode);

        while (openList.Count > 0)
        {
            var currentNode = openList.RemoveFirst();
            closedList.Add(currentNode);

            if (currentNode == endNode)
            {
                success = true;
                break;
            }

            // Links hold indices into allNodes, so allNodes must be the same array that the links
            // were built against.
            foreach (var neighbour in currentNode.links.Select(index => allNodes[index]))
            {
                if (closedList.Contains(neighbour))
                    continue;

                var newMovementCost = currentNode.gCost + GetDistance(currentNode, neighbour);
                // A node that is already queued is updated only when this route reaches it more
                // cheaply.
                if (newMovementCost < neighbour.gCost || !openList.Contains(neighbour))
                {
                    neighbour.gCost = newMovementCost;
                    neighbour.hCost = GetDistance(neighbour, endNode);
                    neighbour.parent = currentNode;

                    if (!openList.Contains(neighbour))
                    {
                        openList.Add(neighbour);
                        openList.UpdateItem(neighbour);
                    }
                }
            }
        }
        yield return null;
        if (success)
        {
            callback(RetracePath(startNode, endNode), true);
        }
        else
        {
            // Reached when the open list empties before the end node is popped; the callback then
            // gets an empty array and false.
            callback(new Vector2[] { }, false);
        }

    }

    static Vector2[] RetracePath(PathNode startNode, PathNode endNode)
    {
        List<Vector2> path = new List<Vector2>();
        var currentNode = endNode;
        // Walks parent links until it reaches the start node. The result holds both endpoints in
        // start-to-end order, so start A, end C via B gives [A, B, C].
        while (currentNode != startNode)
        {            
            path.Add(currentNode.pos);
            currentNode = currentNode.parent;
        }
        path.Add(startNode.pos);
        path.Reverse();
        return path.ToArray();
    }

    static float GetDistance(PathNode a, PathNode b)
    {
        return (a.pos - b.pos).magnitude;
    }
}
