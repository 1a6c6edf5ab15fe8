using Assets.StrangeIoC.scripts.strange.framework.api;

namespace Assets.StrangeIoC.scripts.strange.extensions.mediation.api
{
  /// <summary>
  /// Extends IBinder. Bind&lt;T&gt; and BindView&lt;T&gt; share one signature and both return an
  /// IMediationBinding. Trigger takes the MediationEvent and the view it concerns.
  /// </summary>
  public interface IMediationBinder : IBinder
  {
    // <summary>
    // instantiate and register a mediator with a view
    // </summary>
    // <param name="evt">
    // a IMediationEvent denoting the View-add
    // </param>
    // <param name="view">
    // The IView being added to the context
    // </param>
    void Trigger(MediationEvent evt, IView view);

    // <summary>
    // Register a view mapped to a mediator
    // </summary>
    // <returns>
    // An IMediationBinding object binding a view key to a mediator key
    // </returns>
    IMediationBinding Bind<T>();

    // <summary>
    // Register a view mapped to a mediator
    // </summary>
    // <returns>
    // An IMediationBinding object binding a view key to a mediator key
    // </returns>
    IMediationBinding BindView<T>();
  }
}
