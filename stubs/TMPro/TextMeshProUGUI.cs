// Stand-in for TMPro.TextMeshProUGUI (TextMesh Pro package, absent here): the text on the UI canvas.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
