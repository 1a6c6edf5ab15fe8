// Replacement of StrangeIoC's implementation (absent here): the pool type IPooledCommandBinder names; nothing pools.
namespace Assets.StrangeIoC.scripts.strange.extensions.pool.impl
{
    public class Pool<T>
    {
    }
}
