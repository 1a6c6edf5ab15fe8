// Stand-in for DOTween's enums and callback delegates (DG.Tweening, absent here). Ease names the curves the code uses,
// plus OutQuad, DOTween's default.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        OutQuad,
        InBack,
        OutBack,
        OutBounce,
        OutElastic
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        LocalAxisAdd
    }
}
