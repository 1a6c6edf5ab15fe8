// Replacement of StrangeIoC's implementation (absent here): the binder base interface, as far as the api files use it.
namespace Assets.StrangeIoC.scripts.strange.framework.api
{
    public interface IBinder
    {
        void Unbind<T>();
    }
}
