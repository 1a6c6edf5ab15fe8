// Stand-in for UnityEngine.UI.RawImage (Unity UI package, absent here): a Graphic holding a texture.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        public Texture texture;
    }
}
