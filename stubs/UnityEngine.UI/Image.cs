// Stand-in for UnityEngine.UI.Image (Unity UI package, absent here): a Graphic; its sprite is not drawn.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
    }
}
