// Replacement of StrangeIoC's implementation (absent here): what hands out instances by type.
namespace Assets.StrangeIoC.scripts.strange.framework.api
{
    public interface IInstanceProvider
    {
        T GetInstance<T>();
    }
}
