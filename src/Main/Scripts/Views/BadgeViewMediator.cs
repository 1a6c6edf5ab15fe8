/*
 * Shows a level-up badge, grants its diamond reward once and then removes itself. OnRegister hides
 * the content and any banner, fills in colors, reward and level, then either shows an interstitial
 * first or starts Animate straight away. Animate tweens every element into place and starts a 2 s
 * timer that grants the reward and schedules destruction. The close button, the timer and OnRemove
 * all call GiveReward, and the _rewarded and _destroyed flags make the grant and the slide-out run
 * once whichever path gets there first.
 */
using System.Collections.Generic;
using Assets.Core.AdService.Interfaces;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Models.VOs;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.Core.AdService;
using Assets.Core.AdService.Enums;
using Assets.Core.AnalyticsService.Services.Interfaces;
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using TMPro;

namespace Assets.Main.Scripts.Views
{
    class BadgeViewMediator : Mediator
    {
        #region Services

        [Inject]
        public BadgeView View { get; set; }

        [Inject]
        public IViewManagerService ViewManagerService { get; set; }

        [Inject]
        public ILocalizationService LocalizationService { get; set; }

        [Inject]
        public LanguageChangedSignal LanguageChanged { get; set; }

        [Inject]
        public IBadgeModel BadgeModel { get; set; }

        [Inject]
        public GiveDiamondsSignal GiveDiamonds { get; set; }

        [Inject]
        public IAdService AdService { get; set; }

        [Inject]
        public IApplicationModel ApplicationModel { get; set; }

        [Inject]
        public AdCompletedSignal AdCompleted { get; set; }

        [Inject]
        public IBreadcrumbsService BreadcrumbsService { get; set; }

        #endregion

        /// <summary>
        /// Delayed call that grants the reward two seconds into the animation; it is null until
        /// Animate runs and is set back to null once the reward is given.
        /// </summary>
        private Tween _rewardTimer;

        /// <summary>
        /// Only the two sequences built in Animate are stored here, so the close button and
        /// OnRemove can kill them; the standalone tweens are not tracked.
        /// </summary>
        private List<Sequence> _sequences = new List<Sequence>();

        /// <summary>
        /// Set by the first DestroyView call, so the slide-out runs once even when the close button
        /// and the delayed call both reach it.
        /// </summary>
        bool _destroyed;

        bool _rewarded;

        /// <summary>
        /// Whether a banner was visible when this view registered; OnRemove shows the banner again
        /// only in that case.
        /// </summary>
        private bool _bannerShown;

        public override void OnRegister()
        {
            // Kept hidden and not clickable until Animate has put every element in its start pose,
            // so the unanimated badge is never shown or closed while an interstitial plays first.
            View.Container.SetActive(false);
            View.OverlayButton.interactable = false;

            BreadcrumbsService.Add(View, false);

            // Read before Hide, because afterwards it would report the banner as hidden.
            _bannerShown = AdService.IsShowing(AdType.Banner);
            AdService.Hide(AdType.Banner);

            LanguageChanged.AddListener(OnLanguageChanged);
            // Called once directly so the title is localized before any language change arrives.
            OnLanguageChanged(LocalizationService.GetCurrentLanguage());

            for (int i = 0; i < View.ColorAreas.Length; i++)
            {
                View.ColorAreas[i].color = BadgeModel.GetColor(View.Level);
            }

            // A reward of 50 is shown as "+50".
            View.AmountText.text = "+" + BadgeModel.GetReward(View.Level);
            View.LevelText.text = View.Level.ToString();

            View.OverlayButton.onClick.AddListener(OnCloseButtonClicked);

            // An interstitial is tried only when ads are on and the model wants one at this level;
            // if none is ready, one is loaded for later and the badge animates at once.
            if (!ApplicationModel.NoAds && BadgeModel.HasInterstitial(View.Level))
            {
                if (AdService.IsReady(AdType.Interstitial))
                {
                    // Animate waits for the ad to finish; the listener is removed in
                    // OnAdCompleted, or in OnRemove if the view goes away first.
                    AdCompleted.AddListener(OnAdCompleted);
                    AdService.Show(AdType.Interstitial);
                }
                else
                {
                    AdService.Load(AdType.Interstitial, false);
                    Animate();
                }
            }
            else
            {
                Animate();
            }
        }

        /// <summary>
        /// Completions of other ad types are ignored, and Animate runs whether or not the ad
        /// succeeded.
        /// </summary>
        private void OnAdCompleted(AdType type, bool success)
        {
            if (type != AdType.Interstitial)
                return;

            AdCompleted.RemoveListener(OnAdCompleted);

            Animate();
        }

        private void Animate()
        {
            // The editor layout gives the end positions; each element is moved away or scaled to
            // zero, then tweened back. Timeline in seconds: center pops in 0–1, title, boxes,
            // diamonds and stars arrive 0.8–1.3, level wobble 1.2–1.6, title pulse and star spin
            // 1.3–1.8, reward at 2.
            var titleStart = View.TitleContainer.anchoredPosition;
            var diamondStart = View.DiamondContainer.anchoredPosition;
            var leftBoxStart = View.LeftBox.anchoredPosition;
            var rightBoxStart = View.RightBox.anchoredPosition;

            View.TitleContainer.anchoredPosition = new Vector2(-720, titleStart.y);
            View.Shadow.enabled = false;
            View.Center.localScale = Vector3.zero;
            View.LeftBox.localScale = Vector3.zero;
            View.LeftBox.anchoredPosition = new Vector2(-195, -220);
            View.RightBox.localScale = Vector3.zero;
            View.RightBox.anchoredPosition = new Vector2(195, -220);
            View.DiamondContainer.anchoredPosition = new Vector2(diamondStart.x, -120f);

            // The shadow stays off until the elastic scale ends, because only OnComplete enables
            // it.
            View.Center.DOScale(Vector3.one, 1f).SetEase(Ease.OutElastic).OnComplete(() => View.Shadow.enabled = true);

            var mainSeq = DOTween.Sequence();
            mainSeq.AppendInterval(1.2f);
            mainSeq.Append(View.LevelContainer.DORotate(new Vector3(0, 0, -15), 0.1f));
            mainSeq.Append(View.LevelContainer.DORotate(new Vector3(0, 0, 15), 0.2f));
            mainSeq.Append(View.LevelContainer.DORotate(new Vector3(0, 0, 0), 0.1f));
            _sequences.Add(mainSeq);

            View.TitleContainer.DOAnchorPos(titleStart, 0.5f).SetDelay(0.8f).SetEase(Ease.OutElastic);
            var rectTransform = View.TitleText.GetComponent<RectTransform>();
            var titleSq = DOTween.Sequence();
            titleSq.AppendInterval(1.3f);
            titleSq.Append(rectTransform.DOScale(1.5f, 0.3f));
            titleSq.Append(rectTransform.DOScale(1f, 0.2f));
            _sequences.Add(titleSq);

            // The boxes stay at scale zero and jump to full scale when their slide starts after
            // the 0.8 s delay, so they are invisible until then.
            View.LeftBox.DOAnchorPos(leftBoxStart, 0.5f).SetDelay(0.8f).OnStart(() => View.LeftBox.localScale = Vector3.one);
            View.RightBox.DOAnchorPos(rightBoxStart, 0.5f).SetDelay(0.8f).OnStart(() => View.RightBox.localScale = Vector3.one);
            View.DiamondContainer.DOAnchorPos(diamondStart, 0.5f).SetDelay(0.8f).SetEase(Ease.Linear);

            for (int i = 0; i < View.Stars.Length; i++)
            {
                View.Stars[i].localScale = Vector3.zero;
                View.Stars[i].DOScale(Vector3.one, 0.5f).SetDelay(0.8f);
                View.Stars[i].DORotate(new Vector3(0, 0, 720), 0.5f, RotateMode.LocalAxisAdd).SetDelay(1.3f);
            }

            // With these values the reward is granted at 2 s and the view is destroyed 1.5 s
            // later, at 3.5 s, unless the close button acts first.
            _rewardTimer = DOVirtual.DelayedCall(2f, () => GiveReward(true));

            // Activated only after every start pose is set, so the first visible frame is already
            // the start pose.
            View.Container.SetActive(true);
            View.OverlayButton.interactable = true;
        }

        private void GiveReward(bool destroy = false)
        {
            // _rewarded makes the grant idempotent across the timer, the close button and
            // OnRemove; the timer is null while an interstitial still delays Animate.
            if (_rewarded)
                return;

            _rewarded = true;
            if (_rewardTimer != null)
                _rewardTimer.Kill();
            _rewardTimer = null;

            int reward = BadgeModel.GetReward(View.Level);

            // From carries the world position of the amount label as the point the diamonds are
            // dispatched from.
            GiveDiamonds.Dispatch(new GiveDiamondsVO()
            {
                Diamonds = reward,
                From = View.AmountText.transform.position,
            });

            // Only the timer path passes true; the close button destroys directly, and OnRemove
            // must not schedule a destroy.
            if (destroy)
                DOVirtual.DelayedCall(1.5f, DestroyView);
        }

        private void OnCloseButtonClicked()
        {
            foreach (var seq in _sequences)
            {
                if (seq.IsPlaying())
                    seq.Kill();
            }

            // Grants first and then destroys; if the timer already granted, GiveReward returns at
            // once, and DestroyView ignores a repeat call.
            GiveReward();
            DestroyView();
        }

        private void DestroyView()
        {
            if (_destroyed)
                return;
            
            _destroyed = true;

            // Slides the whole view left to x = -730 over 0.2 s, then asks the view manager to
            // destroy it.
            View.GetComponent<RectTransform>().DOAnchorPosX(-730, 0.2f)
                .OnComplete(() => ViewManagerService.Destroy(View));
        }

        private void OnLanguageChanged(SystemLanguage language)
        {
            // The language argument is not used; the title is read again from the localization
            // service.
            View.TitleText.text = LocalizationService._("Level Up");
        }

        public override void OnRemove()
        {
            // Pops the breadcrumb added in OnRegister.
            BreadcrumbsService.Pop(View);

            if (_bannerShown)
                AdService.Show(AdType.Banner);

            // Grants any reward not yet given, e.g. when the view is removed before the 2 s timer
            // fires; with no argument, no further destroy is scheduled.
            GiveReward();

            foreach (var seq in _sequences)
            {
                if (seq.IsPlaying())
                    seq.Kill();
            }

            // Needed when the view is removed before the interstitial completed.
            AdCompleted.RemoveListener(OnAdCompleted);
            LanguageChanged.RemoveListener(OnLanguageChanged);
            // Raised last, after the reward is granted and the listeners are removed.
            View.OnDestroyed.Dispatch();
        }
    }
}
