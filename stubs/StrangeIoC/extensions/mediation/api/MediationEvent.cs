// Replacement of StrangeIoC's implementation (absent here): what a view tells the mediation binder.
namespace Assets.StrangeIoC.scripts.strange.extensions.mediation.api
{
    public enum MediationEvent
    {
        AWAKE,
        ENABLED,
        DISABLED,
        DESTROYED,
    }
}
