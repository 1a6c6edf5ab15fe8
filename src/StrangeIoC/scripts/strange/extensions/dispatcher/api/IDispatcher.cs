namespace Assets.StrangeIoC.scripts.strange.extensions.dispatcher.api
{
  /// <summary>
  /// A simple message bus. The recipient will have only a single argument
  /// which is a IEvent object.
  /// </summary>
  public interface IDispatcher
  {
    /// <summary>
    /// Dispatch the specified eventType.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    void Dispatch(object eventType);

    /// <summary>
    /// Dispatch the specified eventType and data.
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="data">Data.</param>
    void Dispatch(object eventType, object data);
  }
}
