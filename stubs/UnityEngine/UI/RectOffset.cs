// Stand-in for UnityEngine.RectOffset (a layout group's padding).
namespace UnityEngine
{
    public class RectOffset
    {
        public int left, right;
    }
}
