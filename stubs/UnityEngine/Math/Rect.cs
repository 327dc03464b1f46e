// Stand-in for UnityEngine.Rect: only its width.
namespace UnityEngine
{
    public struct Rect
    {
        public float width;
    }
}
