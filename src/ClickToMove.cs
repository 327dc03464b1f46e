using UnityEngine;
using Pathfinding.RVO;
using Pathfinding;

/** Simple demonstration class for how to control an agent */
[RequireComponent(typeof(PolyNavAgent))]
public class ClickToMove : MonoBehaviour
{
    PolyNavAgent _agent;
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
    // Update is called once per frame
    void Update()
    {
        // True every frame the button is held, so the destination follows the cursor while
        // dragging.
        if (Input.GetMouseButton(0))
        {
            // The cast drops z, which ScreenToWorldPoint takes from the camera.
            agent.SetDestination((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition));
        }
    }
}
