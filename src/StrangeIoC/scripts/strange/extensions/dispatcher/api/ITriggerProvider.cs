namespace Assets.StrangeIoC.scripts.strange.extensions.dispatcher.api
{
  /// <summary>
  /// Holds references to potential objects which need to be instructed to carry out some action
  /// such as intantiating another object. A basic provider may just maintain a simple collection,
  /// and then call to have all of the Targets perform the action at the request of the Trigger method.
  /// </summary>
  public interface ITriggerProvider
  {
    /// <summary>
    /// Registers a Target to behe told to carry out the instruction. Generally, providers should
    /// ensure that this call has no side effects if the Target is already registered.
    /// </summary>
    /// <param name="target">Target.</param>
    void AddTriggerable(ITriggerable target);

    /// <summary>
    /// Unregisters a Target from behing instructed to carry out the instruction.
    /// </summary>
    /// <param name="target">Target.</param>
    void RemoveTriggerable(ITriggerable target);

    /// <summary>
    /// Returns the number of Targets which are being provided.
    /// </summary>
    /// <value>The triggerables.</value>
    int Triggerables { get; }
  }
}
