namespace Assets.StrangeIoC.scripts.strange.extensions.dispatcher.eventdispatcher.api
{
  // <summary>
  // The find result of the binding on the callback
  // </summary>
  public enum EventCallbackType
  {
    // <summary>
    // The method signature expects no parameters
    // </summary>
    NO_ARGUMENTS,

    // <summary>
    // The method signature expects a single parameter.
    // </summary>
    ONE_ARGUMENT,

    // <summary>
    // There IS no method.
    // </summary>
    NOT_FOUND,
  }
}
