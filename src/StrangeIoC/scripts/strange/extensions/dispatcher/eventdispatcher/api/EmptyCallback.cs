namespace Assets.StrangeIoC.scripts.strange.extensions.dispatcher.eventdispatcher.api
{
  // <summary>
  // A method signature declaration that represents a method which
  // handles IEvent events with a void parameter.
  // </summary>
  public delegate void EmptyCallback();
}
