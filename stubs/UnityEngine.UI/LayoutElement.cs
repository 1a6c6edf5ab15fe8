// Stand-in for UnityEngine.UI.LayoutElement (Unity UI package, absent here): holds the preferred size that
// DOPreferredSize tweens. No layout is computed.
namespace UnityEngine.UI
{
    public class LayoutElement : MonoBehaviour
    {
        public float preferredWidth = -1;
        public float preferredHeight = -1;
    }
}
