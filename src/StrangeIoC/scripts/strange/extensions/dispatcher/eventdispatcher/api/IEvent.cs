namespace Assets.StrangeIoC.scripts.strange.extensions.dispatcher.eventdispatcher.api
{
  /// <summary>
  /// A simple message data holder. Net as type Event which Flash and, re-reG, XNA
  /// use for similar purposes. The name "Event" didn't make sense for this use in C#
  /// because there is already an Event keyword
  /// </summary>
  public interface IEvent
  {
    // <summary>
    // An object holding some data used to identify the event
    // </summary>
    object type { get; set; }

    // <summary>
    // The IEventDispatcher which dispatched this IEvent
    // </summary>
    IEventDispatcher target { get; set; }

    // <summary>
    // Optional data of any type to be carried by the IEvent
    // </summary>
    object data { get; set; }

  }
}
