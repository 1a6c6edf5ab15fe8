// Stand-in for TMPro.TextMeshPro (TextMesh Pro package, absent here): the text in the game's world space.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
