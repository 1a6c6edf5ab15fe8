// Stand-in for UnityEngine.UI.Graphic (Unity UI package, absent here): the base of the UI images and texts, holding
// their colour. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }
}
