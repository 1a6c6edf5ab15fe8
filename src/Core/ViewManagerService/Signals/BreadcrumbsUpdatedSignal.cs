using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Core.ViewManagerService.Signals
{
    /// <summary>
    /// Carries the number of open screens after each change of the breadcrumbs.
    /// </summary>
    public class BreadcrumbsUpdatedSignal : Signal<int>
    {
    }
}
