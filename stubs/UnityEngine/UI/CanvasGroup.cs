// Stand-in for UnityEngine.CanvasGroup: alpha and the raycast switch the host's taps obey.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }
}
