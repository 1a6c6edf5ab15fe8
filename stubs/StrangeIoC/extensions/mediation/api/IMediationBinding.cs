// Replacement of StrangeIoC's implementation (absent here): a view type's binding to its mediator type.
namespace Assets.StrangeIoC.scripts.strange.extensions.mediation.api
{
    public interface IMediationBinding
    {
        IMediationBinding To<T>();
    }
}
