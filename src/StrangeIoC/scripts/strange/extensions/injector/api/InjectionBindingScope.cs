namespace Assets.StrangeIoC.scripts.strange.extensions.injector.api
{
  // <summary>
  // The scope to which the binding applies.
  //
  // SINGLE_CONTEXT - A binding valid only for the binder's context
  // CROSS_CONTEXT - This binding is only valid on the
  // CrossContextInjectionBinder, which allows objects in multiple contexts
  // to inject the same instance
  // </summary>
  public enum InjectionBindingScope
  {
    /// <summary>
    /// SINGLE_CONTEXT is the zero value, so a binding with no scope set reads as single-context.
    /// </summary>
    SINGLE_CONTEXT,
    CROSS_CONTEXT,
  }
}
