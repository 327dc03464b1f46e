// Stand-in for UnityEngine.Canvas (nothing is drawn; overrideSorting is only kept).
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool overrideSorting;
    }
}
