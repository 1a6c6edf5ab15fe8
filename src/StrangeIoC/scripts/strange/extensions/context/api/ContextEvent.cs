/*
 * Lists context events, with START fixed at zero, the default value.
 */
namespace Assets.StrangeIoC.scripts.strange.extensions.context.api
{
  public enum ContextEvent
  {
    START = 0,
  }
}
