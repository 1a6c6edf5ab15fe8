// Replacement of StrangeIoC's implementation (absent here): what the mediation binder is told about.
namespace Assets.StrangeIoC.scripts.strange.extensions.mediation.api
{
    public interface IView
    {
    }
}
