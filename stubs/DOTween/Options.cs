// Stand-in for DOTween's plugin option types (DG.Tweening.Plugins.Options, absent here): they only name the kind of
// value in TweenerCore<,,>; they hold no options.
namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }

    public struct VectorOptions
    {
    }

    public struct ColorOptions
    {
    }

    public struct QuaternionOptions
    {
    }
}
