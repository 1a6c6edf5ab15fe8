// Replacement of StrangeIoC's implementation (absent here): a context, as its views and its ContextView use it.
using Assets.StrangeIoC.scripts.strange.extensions.mediation.api;

namespace Assets.StrangeIoC.scripts.strange.extensions.context.api
{
    public interface IContext
    {
        IMediationBinder mediationBinder { get; }

        void OnRemove();
    }
}
