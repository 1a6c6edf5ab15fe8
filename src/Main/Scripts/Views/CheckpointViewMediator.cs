/*
 * Offers to restart from the last checkpoint after an ad. OnRegister localizes the texts and picks
 * a ready ad type. Yes shows the loading view, hides the banner and shows or loads the ad.
 * OnAdCompleted, on an event for the chosen type, sends the game to the checkpoint and closes this
 * view and the loading view. OnRemove pops the breadcrumb, reloads the banner if Yes hid a showing
 * one, and removes the listeners.
 */
using Assets.Core.AdService;
using Assets.Core.AdService.Enums;
using Assets.Core.AdService.Interfaces;
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Core.AudioService.Signals;

namespace Assets.Main.Scripts.Views
{
    class CheckpointViewMediator : Mediator
	{
        /// <summary>
        /// Stays false unless Yes was clicked, so OnRemove reloads the banner only after Yes hid
        /// one that was showing.
        /// </summary>
        private bool _bannerShowing;

        [Inject] public CheckpointView View { get; set; }
        [Inject] public IViewManagerService ViewManagerService { get; set; }

        [Inject] public ILocalizationService LocalizationService { get; set; }
        [Inject] public LanguageChangedSignal LanguageChanged { get; set; }

        [Inject] public ICheckpointModel CheckpointModel { get; set; }
        [Inject] public PlayAudioSignal PlayAudio { get; set; }
        [Inject] public IIngameModel IngameModel { get; set; }
        [Inject] public IAdService AdService { get; set; }
        [Inject] public AdCompletedSignal AdCompleted { get; set; }
        [Inject] public IBreadcrumbsService BreadcrumbsService { get; set; }

        public override void OnRegister()
        {
            BreadcrumbsService.Add(View, false);

            LanguageChanged.AddListener(OnLanguageChanged);
            OnLanguageChanged(LocalizationService.GetCurrentLanguage());

            View.CloseButton.onClick.AddListener(OnCloseButtonClicked);
            View.YesButton.onClick.AddListener(OnYesButtonClicked);

            // Fallback chain: keep the preset type if it is ready, else try Rewarded, else
            // Interstitial, and if none is ready end on Rewarded. For example, a preset
            // Interstitial with nothing ready becomes Rewarded, then Interstitial, then Rewarded.
            if (!AdService.IsReady(View.AdType))
            {
                View.AdType = AdType.Rewarded;
            }

            if (!AdService.IsReady(View.AdType))
            {
                View.AdType = AdType.Interstitial;
            }

            if (!AdService.IsReady(View.AdType))
            {
                View.AdType = AdType.Rewarded;
            }
        }

        private void OnLanguageChanged(UnityEngine.SystemLanguage language)
        {
            View.TitleText.text = LocalizationService._("CHECKPOINT");
            // The level number is wrapped in rich-text color, bold and size tags before it fills
            // {0}.
            View.DescriptionText.text = LocalizationService._("DO YOU WANT TO START FROM LEVEL {0}?", "<color=#E63C6C><b><size=70>" + CheckpointModel.Last + "</size></b></color>");
            View.CloseButtonText.text = LocalizationService._("NO");
            View.YesButtonText.text = LocalizationService._("YES");
        }

        private void OnCloseButtonClicked()
        {
            PlayAudio.Dispatch(Sounds.Instance.UiClick, 1f);
            ViewManagerService.Destroy(View);
        }

        private void OnYesButtonClicked()
		{
            PlayAudio.Dispatch(Sounds.Instance.UiClick, 1f);
            ViewManagerService.Get<LoadingView>(true);

            // Readiness is checked again at click time, since it may have changed since
            // OnRegister.
            if (!AdService.IsReady(View.AdType))
            {
                View.AdType = AdType.Rewarded;
            }

            if (!AdService.IsReady(View.AdType))
            {
                View.AdType = AdType.Interstitial;
            }

            if (!AdService.IsReady(View.AdType))
            {
                View.AdType = AdType.Rewarded;
            }

            // Added before Show, so a completion raised during Show would also be caught.
            AdCompleted.AddListener(OnAdCompleted);
            _bannerShowing = AdService.IsShowing(AdType.Banner);
            AdService.Hide(AdType.Banner);

            if (AdService.IsReady(View.AdType))
            {
                AdService.Show(View.AdType);
            }
            else
            {
                // When the chosen type is not ready, Load is called with true, and this view waits
                // for that type's completion event.
                AdService.Load(View.AdType, true);
            }
        }

        private void OnAdCompleted(AdType type, bool success)
		{
            // Events for other ad types, such as the banner, are ignored. The success flag is not
            // checked, so any completion of the chosen type leads to the checkpoint.
            if (type != View.AdType)
			{
                return;
			}

            AdCompleted.RemoveListener(OnAdCompleted);
            IngameModel.GoCheckPoint(CheckpointModel.Last);
            ViewManagerService.Destroy(View);
            ViewManagerService.Destroy<LoadingView>();
		}

        public override void OnRemove()
		{
            BreadcrumbsService.Pop(View);
            if (_bannerShowing)
            {
                AdService.Load(AdType.Banner, true);
            }
            LanguageChanged.RemoveListener(OnLanguageChanged);
            // Also removed here for the case where the view closes before the ad completes.
            AdCompleted.RemoveListener(OnAdCompleted);
            View.OnDestroyed.Dispatch();
        }
    }
}
