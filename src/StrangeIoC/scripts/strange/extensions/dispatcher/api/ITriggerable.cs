namespace Assets.StrangeIoC.scripts.strange.extensions.dispatcher.api
{
  /// <summary>
  /// Used to indicate that a class may be listening for an event. Holds a key/value pair which
  /// describes the value that the Triggerer wants provided, and what Event needs to be fired to
  /// indicate a change in that value.
  /// 
  /// In IoC parlance this is referred to as observing a "singular value". That is, at any one time
  /// this observing class is expecting to be provided with at most one value.
  /// </summary>
  public interface ITriggerable
  {
    /// <summary>
    /// This is the Singularly Semantic version of the request,
    /// but without explicitly defining a key, which would always
    /// be the type.
    /// </summary>
    /// <param name="data">Data.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    bool Trigger<T>(object data);

    /// <summary>
    /// The Triggerable is told to provide the specified key and optional
    /// data values.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="data">Data.</param>
    bool Trigger(object key, object data);
  }
}
