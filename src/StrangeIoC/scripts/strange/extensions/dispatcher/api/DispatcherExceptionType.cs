namespace Assets.StrangeIoC.scripts.strange.extensions.dispatcher.api
{
  // <summary>
  // The types of exceptions that DispatcherBase knows how to handle
  //
  // NULL_FACTORY - If MessageFactory attempts to create a null message
  // ILLEGAL_CALLBACK_HANDLER - If a callback attempts to handle the
  // dispatch of an event.
  // </summary>
  public enum DispatcherExceptionType
  {
    /// <summary>
    /// Values are implicit, so reordering members changes their numbers. NULL_FACTORY is 0.
    /// </summary>
    NULL_FACTORY,
    ILLEGAL_CALLBACK_HANDLER,
  }
}
