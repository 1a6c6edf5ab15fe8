using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;

namespace Assets.Main.Scripts.Views
{
    /// <summary>
    /// Removes the reward view once its icons have arrived. An overlay, not a screen: it is kept
    /// out of the breadcrumbs, so the screen below stays the last one.
    /// </summary>
    internal class RewardViewMediator : Mediator
    {
        [Inject] public RewardView View { get; set; }

        [Inject] public IViewManagerService ViewManagerService { get; set; }

        public override void OnRegister()
        {
            // Run is called right after Create, before this registers; Then also runs at once when
            // the icons have already arrived.
            View.Arrived.Then(OnArrived);
        }

        private void OnArrived()
        {
            ViewManagerService.Destroy(View);
        }
    }
}
