// Stand-in for UnityEngine.EventSystems' event data: what the host fills for a touch.
namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position, delta, pressPosition;
        public RaycastResult pointerCurrentRaycast, pointerPressRaycast;
        public GameObject pointerEnter, pointerPress, pointerDrag;
        public Camera pressEventCamera;
    }

    // What a raycast hit: depth 0 with no object means nothing was hit.
    public struct RaycastResult
    {
        public GameObject gameObject;
        public int depth;
    }
}
