/*
 * Prompt that offers a diamond reward for turning on push notifications. The mediator localises
 * the texts, reads the reward amount from remote config and shows it on the Yes button. Yes starts
 * the OneSignal prompt, and OnResult grants the reward on a positive answer and closes the view,
 * while Close just destroys it. OnRemove pops the breadcrumb and dispatches OnDestroyed so whoever
 * opened the prompt learns it is gone.
 */
using Assets.Core.AudioService.Services.Interfaces;
using Assets.Core.AudioService.Signals;
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using Assets.Core.OneSignalService.Services.Interfaces;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts.Models.VOs;
using Assets.Main.Scripts.Services;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;
using Firebase.RemoteConfig;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.Scripts.Views
{
    class NotificationPromptView : View
    {
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI DescriptionText;

        public Button CloseButton;
        public TextMeshProUGUI CloseButtonText;

        public Button YesButton;
        public TextMeshProUGUI YesButtonText;
        public TextMeshProUGUI YesButtonRewardText;

        /// <summary>
        /// Dispatched from the mediator's OnRemove; openers can subscribe to it to act when the
        /// prompt closes.
        /// </summary>
        [HideInInspector]
        public Signal OnDestroyed = new Signal();
    }

    class NotificationPromptViewMediator : Mediator
    {
        [Inject]
        public NotificationPromptView View { get; set; }

        [Inject]
        public IViewManagerService ViewManagerService { get; set; }

        [Inject]
        public IBreadcrumbsService BreadcrumbsService { get; set; }

        [Inject]
        public ILocalizationService LocalizationService { get; set; }

        [Inject]
        public LanguageChangedSignal LanguageChanged { get; set; }
    
        [Inject]
        public PlayAudioSignal PlayAudio { get; set; }

        [Inject]
        public IOneSignalService OneSignalService { get; set; }

        [Inject]
        public GiveDiamondsSignal GiveDiamonds { get; set; }

        [Inject]
        public IPersistenceService PersistenceService { get; set; }

        /// <summary>
        /// Default reward, replaced in OnRegister by the remote config value.
        /// </summary>
        private int _reward = 100;

        public override void OnRegister()
        {
            BreadcrumbsService.Add(View, false);

            LanguageChanged.AddListener(OnLanguageChanged);
            OnLanguageChanged(LocalizationService.GetCurrentLanguage());

            View.CloseButton.onClick.AddListener(OnCloseButtonClicked);
            View.YesButton.onClick.AddListener(OnYesButtonClicked);

            _reward = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.NotificationPrompt.Reward));

            // Shown with a plus sign, e.g. a reward of 100 reads "+100".
            View.YesButtonRewardText.text = "+" + _reward;
        }

        private void OnLanguageChanged(SystemLanguage language)
        {
            View.TitleText.text = LocalizationService._("NOTIFICATIONS");
            View.DescriptionText.text = LocalizationService._("Do you want hear news about\nSuper Rummy? ");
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
            // Blocks a second tap from prompting, and rewarding, again before the prompt resolves.
            View.YesButton.interactable = false;
            // OnResult runs when the OneSignal prompt resolves, which can be after the view was
            // closed with the Close button.
            OneSignalService.Prompt().Then(OnResult);
        }

        private void OnResult(bool result)
        {
            // Only a positive answer earns diamonds; the view is closed either way.
            if (result)
            {
                // Unity reports destroyed objects as null, so the diamonds fly from the Yes button
                // while it exists and from the world origin otherwise.
                GiveDiamonds.Dispatch(new GiveDiamondsVO()
                {
                    From = View == null || View.gameObject == null ? Vector3.zero : View.YesButton.transform.position,
                    Diamonds = _reward
                });
            }

            // Destroys the view only if it has not been removed already, e.g. through the Close
            // button.
            if (View != null && View.gameObject != null)
                ViewManagerService.Destroy(View);
        }

        public override void OnRemove()
        {
            BreadcrumbsService.Pop(View);
            LanguageChanged.RemoveListener(OnLanguageChanged);
            // Notifies listeners last, after the breadcrumb is popped and the language listener
            // removed.
            View.OnDestroyed.Dispatch();
        }
    }
}
