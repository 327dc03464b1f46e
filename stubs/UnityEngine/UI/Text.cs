// Stand-in for UnityEngine.UI.Text: a label's string.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
    }
}
