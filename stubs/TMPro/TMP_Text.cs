// Stand-in for TMPro.TMP_Text (TextMesh Pro package, absent here): the base of both text components, a Graphic holding
// its text. Nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
    }
}
