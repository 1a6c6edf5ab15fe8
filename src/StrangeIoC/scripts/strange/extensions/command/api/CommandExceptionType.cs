namespace Assets.StrangeIoC.scripts.strange.extensions.command.api
{
  /**
	 * The types of exceptions that CommandBinder knows how to handle
	 * 
	 * NULL_BINDING - A binding has not been made
	 **/

  public enum CommandExceptionType
  {
    /// <summary>
    /// NULL_BINDING is the zero value, so an unset field reads as NULL_BINDING.
    /// </summary>
    NULL_BINDING,
    BAD_CONSTRUCTOR,
  }
}
