// Replacement of StrangeIoC's implementation (absent here): one injection binding, configured by chained calls.
namespace Assets.StrangeIoC.scripts.strange.extensions.injector.api
{
    public interface IInjectionBinding
    {
        IInjectionBinding To<T>();

        IInjectionBinding ToSingleton();

        IInjectionBinding ToValue(object value);

        IInjectionBinding ToName(object name);

        IInjectionBinding CrossContext();
    }
}
