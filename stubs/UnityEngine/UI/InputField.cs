// Stand-in for UnityEngine.UI.InputField: the typed text and the end-of-edit event.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public string text = "";
        public Graphic placeholder;
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }
}
