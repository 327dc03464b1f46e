// Stand-in for UnityEngine.EventSystems' event data: what the host fills for a touch.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public RaycastResult pointerCurrentRaycast;
        public Camera pressEventCamera;
    }

    // What a raycast hit: depth 0 with no object means nothing was hit.
    public struct RaycastResult
    {
        public GameObject gameObject;
        public int depth;
    }
}
