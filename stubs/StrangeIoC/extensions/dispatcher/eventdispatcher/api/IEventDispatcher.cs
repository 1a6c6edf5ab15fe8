// Replacement of StrangeIoC's implementation (absent here): the event dispatcher interface that IEvent names.
using Assets.StrangeIoC.scripts.strange.extensions.dispatcher.api;

namespace Assets.StrangeIoC.scripts.strange.extensions.dispatcher.eventdispatcher.api
{
    public interface IEventDispatcher : IDispatcher
    {
    }
}
