/*
 * Declares a view that also holds a settable reference to its context.
 */
using Assets.StrangeIoC.scripts.strange.extensions.mediation.api;

namespace Assets.StrangeIoC.scripts.strange.extensions.context.api
{
  public interface IContextView : IView
  {
    IContext context { get; set; } 
  }
}
