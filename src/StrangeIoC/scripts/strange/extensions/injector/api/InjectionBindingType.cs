namespace Assets.StrangeIoC.scripts.strange.extensions.injector.api
{
  // <summary>
  // The type of binding
  //
  // DEFAULT, meaning a binding with no special instructions
  // SINGLETON, meaning that this instance should be created once and only
  // once, and then shared every time it is used as a dependency
  // VALUE, meaning this binding will not be injected the usual way. Instead
  // this has a value - which may potentially be a class - and that value
  // should be injected as-is.
  // </summary>
  public enum InjectionBindingType
  {
    /// <summary>
    /// DEFAULT is the zero value, so a binding with no type set reads as DEFAULT, not SINGLETON or
    /// VALUE.
    /// </summary>
    DEFAULT,
    SINGLETON,
    VALUE,
  }
}
