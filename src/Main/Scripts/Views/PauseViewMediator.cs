/*
 * Drives the pause popup. On registration it records the view in the breadcrumbs, localises the
 * labels, wires the four buttons, and grows the container from zero to full scale. Continue
 * shrinks the popup and only after that dispatches the unpause and destroys the view. Restart and
 * Home dispatch their game signals and destroy the view at once; Home then opens the main view.
 * Info opens the info view on top. OnRemove undoes the breadcrumb entry and the language listener,
 * and stops any scale tween still running.
 */
using Assets.Core.AudioService.Signals;
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using DG.Tweening;
using UnityEngine;

namespace Assets.Main.Scripts.Views
{
    /// <summary>
    /// Mediator for the pause popup. The game was paused by the button that opened it; only
    /// Continue resumes it. While this view is open, closing the info popup keeps the game paused.
    /// </summary>
    internal class PauseViewMediator : Mediator
    {
        [Inject] public PauseView View { get; set; }

        [Inject] public IViewManagerService ViewManagerService { get; set; }

        [Inject] public ILocalizationService LocalizationService { get; set; }

        [Inject] public LanguageChangedSignal LanguageChanged { get; set; }

        [Inject] public PlayAudioSignal PlayAudio { get; set; }

        [Inject] public PauseGameSignal PauseGame { get; set; }

        [Inject] public RestartGameSignal RestartGame { get; set; }

        [Inject] public DestroyGameSignal DestroyGame { get; set; }

        [Inject] public IBreadcrumbsService BreadcrumbsService { get; set; }

        public override void OnRegister()
        {
            BreadcrumbsService.Add(View, false);

            LanguageChanged.AddListener(OnLanguageChanged);
            // Called once here so the labels are set in the current language before any language
            // change is signalled.
            OnLanguageChanged(LocalizationService.GetCurrentLanguage());

            View.ContinueButton.onClick.AddListener(OnContinueButtonClicked);
            View.RestartButton.onClick.AddListener(OnRestartButtonClicked);
            View.HomeButton.onClick.AddListener(OnHomeButtonClicked);
            View.InfoButton.onClick.AddListener(OnInfoButtonClicked);

            // The container starts at zero scale and grows to full size over 0.5 s as the popup's
            // opening animation.
            View.Container.localScale = Vector3.zero;
            View.Container.DOScale(Vector3.one, 0.5f);
        }

        /// <summary>
        /// The language argument is not read. Each label is looked up again by its key through the
        /// localization service.
        /// </summary>
        private void OnLanguageChanged(SystemLanguage language)
        {
            View.TitleText.text = LocalizationService._("Paused");
            View.ContinueText.text = LocalizationService._("Continue");
            View.RestartText.text = LocalizationService._("Restart");
            View.HomeText.text = LocalizationService._("Home");
        }

        private void OnContinueButtonClicked()
        {
            PlayAudio.Dispatch(Sounds.Instance.UiClick, 1f);
            // No second tap while the popup shrinks.
            View.ContinueButton.interactable = false;
            // Stops the opening tween first. If Continue is tapped within the first 0.5 s, the
            // grow tween would otherwise keep writing the scale against the shrink.
            View.Container.DOKill();
            View.Container.DOScale(Vector3.zero, 0.3f).OnComplete(() =>
            {
                // The game stays paused through the 0.3 s shrink and is resumed only once the
                // popup has fully closed.
                PauseGame.Dispatch(false);
                ViewManagerService.Destroy(View);
            });
        }

        private void OnRestartButtonClicked()
        {
            PlayAudio.Dispatch(Sounds.Instance.UiClick, 1f);

            // The only restart that may show an ad: the game-over screen already had its ad.
            RestartGame.Dispatch(true);
            ViewManagerService.Destroy(View);
        }

        private void OnHomeButtonClicked()
        {
            PlayAudio.Dispatch(Sounds.Instance.UiClick, 1f);

            // The game is torn down and the popup removed before the main view is requested.
            DestroyGame.Dispatch();
            ViewManagerService.Destroy(View);
            ViewManagerService.Get<MainView>();
        }

        private void OnInfoButtonClicked()
        {
            PlayAudio.Dispatch(Sounds.Instance.UiClick, 1f);
            ViewManagerService.Get<InfoView>(true);
        }

        public override void OnRemove()
        {
            // Undoes the breadcrumb entry added in OnRegister, whichever button closed the popup.
            BreadcrumbsService.Pop(View);

            LanguageChanged.RemoveListener(OnLanguageChanged);
            // Restart and Home destroy the view without stopping its tweens, so the opening tween
            // is killed here if one of them is tapped within its 0.5 s.
            View.Container.DOKill();
        }
    }
}
