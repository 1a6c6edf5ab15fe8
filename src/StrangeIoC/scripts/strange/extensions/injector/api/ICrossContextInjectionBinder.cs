/*
 * Declares an injection binder that also provides instances and holds a settable binder for
 * cross-context bindings.
 */
using Assets.StrangeIoC.scripts.strange.framework.api;

namespace Assets.StrangeIoC.scripts.strange.extensions.injector.api
{
  public interface ICrossContextInjectionBinder : IInjectionBinder, IInstanceProvider
  {
    IInjectionBinder CrossContextBinder { get; set; }
  }
}
