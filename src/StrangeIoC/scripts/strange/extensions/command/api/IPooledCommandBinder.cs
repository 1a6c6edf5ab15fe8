using Assets.StrangeIoC.scripts.strange.extensions.pool.impl;

namespace Assets.StrangeIoC.scripts.strange.extensions.command.api
{
  /// <summary>
  /// Pools are fetched per type through GetPool&lt;T&gt;. usePooling has a setter, so pooling can
  /// be switched.
  /// </summary>
  public interface IPooledCommandBinder
  {

    /// <summary>
    /// Gets the current pool for a type, regardless of key. If no pool exists,
    /// one is created.
    /// </summary>
    Pool<T> GetPool<T>();
    /// <summary>
    /// Indicates whether to make use of pooling
    /// </summary>
    bool usePooling { get; set; }
  }
}
