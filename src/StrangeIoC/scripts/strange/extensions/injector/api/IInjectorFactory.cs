namespace Assets.StrangeIoC.scripts.strange.extensions.injector.api
{
  // <summary>
  // A class responsible for creating instances and injecting their
  // dependencies. 1 Instantiator will be made for each context, and it is
  // referenced by the InjectionBinder
  // </summary>
  public interface IInjectorFactory
  {
    object Get(IInjectionBinding binding);

    /// <summary>
    /// Same as the first overload, but passes an args array alongside the binding.
    /// </summary>
    object Get(IInjectionBinding binding, object[] args);
  }
}
