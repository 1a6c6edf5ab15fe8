/*
 * Wires the alert view to app services. On register it adds the view to the breadcrumbs and gives
 * the overlay and close buttons one shared handler, which plays the click sound and destroys the
 * alert. On removal it pops the view from the breadcrumbs, balancing the earlier Add.
 */
using Assets.Core.AudioService.Signals;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using UnityEngine.Events;

namespace Assets.Main.Scripts.Views
{
    class AlertViewMediator : Mediator
    {
        [Inject]
        public AlertView View { get; set; }

        [Inject]
        public IViewManagerService ViewManagerService { get; set; }

        [Inject]
        public PlayAudioSignal PlayAudio { get; set; }

        [Inject]
        public IBreadcrumbsService BreadcrumbsService { get; set; }

        public override void OnRegister()
        {
            this.BreadcrumbsService.Add(View, false);

            // Both buttons share one handler, so tapping the overlay closes the alert the same way
            // as the close button.
            this.View.OverlayButton.onClick.AddListener(this.OnCloseButtonClicked);
            this.View.CloseButton.onClick.AddListener(this.OnCloseButtonClicked);
        }

        private void OnCloseButtonClicked()
        {
            // Reads the clip through the static Sounds instance, so a Sounds component must have
            // run Awake before a button is clicked.
            this.PlayAudio.Dispatch(Sounds.Instance.UiClick, 1f);
            this.ViewManagerService.Destroy<AlertView>();
        }

        public override void OnRemove()
        {
            this.BreadcrumbsService.Pop(View);
        }
    }
}
