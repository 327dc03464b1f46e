// Stand-in for UnityEngine.UI.Selectable: what Button, Toggle and InputField share.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }
}
