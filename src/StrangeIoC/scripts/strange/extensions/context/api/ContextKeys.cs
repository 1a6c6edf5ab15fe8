/*
 * Lists keys that name the context, its view and its two dispatchers.
 */
namespace Assets.StrangeIoC.scripts.strange.extensions.context.api
{
  public enum ContextKeys
  {
    CONTEXT,
    CONTEXT_VIEW,
    CONTEXT_DISPATCHER,
    CROSS_CONTEXT_DISPATCHER,
  }
}
