// Stand-in for UnityEngine.UI.ToggleGroup: toggles name it in their group field.
namespace UnityEngine.UI
{
    public class ToggleGroup : MonoBehaviour { }
}
