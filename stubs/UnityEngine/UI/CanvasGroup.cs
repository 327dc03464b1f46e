// Stand-in for UnityEngine.CanvasGroup: alpha and the switches the host's taps obey.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
