// Stand-in for UnityEngine.UI.Graphic: the colour and raycast switch of a UI element (nothing is drawn).
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
        public RectTransform rectTransform => transform as RectTransform;
    }
}
