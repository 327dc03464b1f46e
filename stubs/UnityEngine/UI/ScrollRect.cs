// Stand-in for UnityEngine.UI.ScrollRect: only its horizontal scroll position (0 left .. 1 right).
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public float horizontalNormalizedPosition;
    }
}
