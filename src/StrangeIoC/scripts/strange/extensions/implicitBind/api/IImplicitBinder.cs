using System.Reflection;

namespace Assets.StrangeIoC.scripts.strange.extensions.implicitBind.api
{
  /// <summary>
  /// The namespaces are params, so a call may pass none. Assembly has a setter.
  /// </summary>
  public interface IImplicitBinder
  {
    /// <summary>
    /// Scans the context's assembly for classes decorated with the [Implements(typeof(anInterface))] metatag.
    /// Any that are found will be bound implicitly.
    /// So instead of
    ///   injectionBinder.Bind(typeof(IAmAnInterface)).To(typeof(IAmAConcreteClass);
    /// You can simply put [Implements(typeof(IAmAnInterface))] on IAmAConcreteClass, and this method will do the rest
    /// </summary>
    void ScanForAnnotatedClasses(params string[] usingNamespaces);

    Assembly Assembly { get; set; }
  }
}
