// Stand-in for UnityEngine.UI.Selectable (Unity UI package, absent here): the base of Button, holding whether it takes
// input and the graphic that shows its state.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
    }
}
