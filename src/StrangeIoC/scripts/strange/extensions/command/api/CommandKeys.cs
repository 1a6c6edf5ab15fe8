/*
 * Lists command binding keys, which hold only the command pool key.
 */
namespace Assets.StrangeIoC.scripts.strange.extensions.command.api
{
  public enum CommandKeys
  {
    COMMAND_POOL,
  }
}
