// Stand-in for UnityEngine.UI.ScrollRect (Unity UI package, absent here): holds the content it would scroll.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
    }
}
