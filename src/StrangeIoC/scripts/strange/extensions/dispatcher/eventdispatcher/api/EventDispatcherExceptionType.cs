namespace Assets.StrangeIoC.scripts.strange.extensions.dispatcher.eventdispatcher.api
{
  // <summary>
  // The types of exceptions that EventDispatcher knows how to handle
  // 
  // EVENT_KEY_NULL - If an event is dispatched without a key
  // EVENT_TYPE_MISMATCH - If an event is dispatched when the bound
  // signature is not matched by the dispatched Event
  // </summary>
  public enum EventDispatcherExceptionType
  {
    /// <summary>
    /// Values are implicit, so reordering members changes their numbers. TARGET_INVOCATION is 2.
    /// </summary>
    EVENT_KEY_NULL,
    EVENT_TYPE_MISMATCH,
    TARGET_INVOCATION,
  }
}
