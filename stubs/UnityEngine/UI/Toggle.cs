// Stand-in for UnityEngine.UI.Toggle: a tap flips isOn when interactable; a change raises
// onValueChanged; turning on one toggle of a group turns the others off.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        public ToggleGroup group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool m_IsOn = true;

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && group != null)
                    foreach (var t in FindObjectsOfType<Toggle>())
                        if (t != this && t.group == group) t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!interactable || (isOn && group != null)) return;
            isOn = !isOn;
        }
    }
}
