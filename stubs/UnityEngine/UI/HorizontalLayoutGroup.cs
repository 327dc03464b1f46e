// Stand-in for UnityEngine.UI.HorizontalLayoutGroup: its settings only (no layout is computed).
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
        public float spacing;
    }
}
