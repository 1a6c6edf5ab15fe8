using System;

namespace Assets.StrangeIoC.scripts.strange.extensions.context.api
{
  /// <summary>
  /// Flags combine: MANUAL_MAPPING | MANUAL_LAUNCH equals 3. AUTOMATIC is 0, meaning no flag is
  /// set.
  /// </summary>
  [Flags]
  public enum ContextStartupFlags
  {
    /// AUTOMATIC performs all mapping and application launch steps without developer intervention
    AUTOMATIC = 0,
    /// MANUAL_MAPPING avoids the automatic mapping (CoreComponents, Commands and View-to-mediator)
    MANUAL_MAPPING = (1 << 0),
    /// MANUAL_LAUNCH avoids automatic application launch
    MANUAL_LAUNCH = (1 << 1),
  }
}
