// Replacement of StrangeIoC's implementation (absent here): the injection binder interface, as its callers use it.
using Assets.StrangeIoC.scripts.strange.framework.api;

namespace Assets.StrangeIoC.scripts.strange.extensions.injector.api
{
    public interface IInjectionBinder : IInstanceProvider
    {
        IInjectionBinding Bind<T>();

        void Unbind<T>();
    }
}
