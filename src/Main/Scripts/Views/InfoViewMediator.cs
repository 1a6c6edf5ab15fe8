/*
 * Runs the info panel. It registers a breadcrumb, fills its texts in the current language and
 * again on each language change, and pops the container in with a scale tween. Closing plays a
 * click and shrinks the container; when the tween ends, it unpauses the game unless a pause view
 * is open, then destroys the view. OnRemove pops the breadcrumb, unsubscribes and dispatches
 * OnDestroyed.
 */
using Assets.Core.AdService.Interfaces;
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Assets.Core.AudioService.Signals;

namespace Assets.Main.Scripts.Views
{
    internal class InfoViewMediator : Mediator
    {
        [Inject]
        public InfoView View { set; get; }
        [Inject]
        public IViewManagerService ViewManagerService { set; get; }
        [Inject]
        public ILocalizationService LocalizationService { set; get; }
        [Inject]
        public LanguageChangedSignal LanguageChanged { set; get; }
        [Inject]
        public IAdService AdService { set; get; }
        [Inject]
        public PlayAudioSignal PlayAudio { set; get; }
        [Inject]
        public PauseGameSignal PauseGame { set; get; }
        [Inject]
        public ITutorialService TutorialService { set; get; }
        [Inject]
        public IBreadcrumbsService BreadcrumbsService { set; get; }
        public override void OnRegister()
        {
            BreadcrumbsService.Add(View, false);
            LanguageChanged.AddListener(OnLanguageChanged);
            OnLanguageChanged(LocalizationService.GetCurrentLanguage());
            View.CloseButton.onClick.AddListener(OnCloseButtonClicked);
            // Starts from zero scale so that DOScale grows the container to full size over half a
            // second.
            View.Container.localScale = Vector3.zero;
            View.Container.DOScale(Vector3.one, 0.5f);
        }
        private void OnLanguageChanged(SystemLanguage language)
        {
            View.TitleText.text = LocalizationService._("How To Play");
            View.ScoreDescriptionText.text = LocalizationService._("Level x Tile Count = Score");
        }
        private void OnCloseButtonClicked()
        {
            PlayAudio.Dispatch(Sounds.Instance.UiClick);
            // Disabled so that further clicks cannot start another shrink tween or a second
            // destroy while this one runs.
            View.CloseButton.interactable = false;
            View.Container.DOScale(Vector3.zero, 0.3f).OnComplete(() =>
            {
                // If a pause view is still open, the game stays paused for it; the game is resumed
                // only when no pause view exists.
                if (ViewManagerService.GetOnly<PauseView>() == null)
                {
                    PauseGame.Dispatch(false);
                }
                ViewManagerService.Destroy(View);
            });
        }
        public override void OnRemove()
        {
            BreadcrumbsService.Pop(View);
            LanguageChanged.RemoveListener(OnLanguageChanged);
            View.OnDestroyed.Dispatch();
        }
    }
}
