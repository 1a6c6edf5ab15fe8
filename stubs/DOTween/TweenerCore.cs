// Stand-in for DG.Tweening.Core.TweenerCore<,,> (DOTween, absent here): the type the shortcuts return; a Tweener.
namespace DG.Tweening.Core
{
    public sealed class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
    }
}

// The code imports DG.Tweening.Core.Enums but names nothing in it; this type only makes the namespace exist.
namespace DG.Tweening.Core.Enums
{
    internal static class NamespaceMarker
    {
    }
}
