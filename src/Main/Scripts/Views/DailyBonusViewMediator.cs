/*
 * Drives the daily bonus popup. On registration it records the view with the breadcrumbs service,
 * fills localized labels for yesterday, today and tomorrow, shows a neighbouring day card only
 * when that day falls between 1 and 6, and plays a reveal animation that hands over to an endless
 * pulse. _sequence holds whichever of those two tweens is current, so OnRemove can kill it.
 * Closing destroys the view, and removal then collects today's reward, dispatches it as diamonds
 * starting from the item, and fires the view's OnDestroyed signal.
 */
using Assets.Core.AudioService.Signals;
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts.Models.VOs;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.Scripts.Views
{
    internal class DailyBonusViewMediator : Mediator
    {
        [Inject] public DailyBonusView View { get; set; }
        [Inject] public IViewManagerService ViewManagerService { get; set; }
        [Inject] public ILocalizationService LocalizationService { get; set; }
        [Inject] public LanguageChangedSignal LanguageChanged { get; set; }
        [Inject] public IDailyBonusService DailyBonusService { get; set; }
        [Inject] public PlayAudioSignal PlayAudio { get; set; }
        [Inject] public GiveDiamondsSignal GiveDiamonds { get; set; }
        [Inject] public IBreadcrumbsService BreadcrumbsService { get; set; }

        // The reveal sequence, then the idle pulse that replaces it; OnRemove kills it.
        private Sequence _sequence;

        public override void OnRegister()
        {
            BreadcrumbsService.Add(View, false);

            LanguageChanged.AddListener(OnLanguageChanged);
            // Called once by hand so the labels are filled before any language change arrives.
            OnLanguageChanged(LocalizationService.GetCurrentLanguage());

            View.CloseButton.onClick.AddListener(OnCloseButtonClicked);
            // The left card shows only when Day - 1 is at least 1, and the right card only when
            // Day + 1 is at most 6. On Day 1 the left card is hidden and the right one shows day
            // 2; on Day 6 only the left card shows.
            View.ItemLeft.gameObject.SetActive(DailyBonusService.Day - 1 > 0);
            View.ItemRight.gameObject.SetActive(DailyBonusService.Day + 1 < 7);

            Animate();
        }

        private void OnLanguageChanged(SystemLanguage language)
        {
            View.TitleText.text = LocalizationService._("Daily Bonus");
            // Every label is written even when its neighbour card is hidden, so on Day 1 the
            // hidden left card still gets a label for day 0.
            View.ItemLeftDayText.text = LocalizationService._("Day {0}", DailyBonusService.Day - 1);
            View.ItemRightDayText.text = LocalizationService._("Day {0}", DailyBonusService.Day + 1);
            View.ItemDayText.text = LocalizationService._("Day {0}", DailyBonusService.Day);
            // Today's reward comes from GetReward, while the neighbours use GetDayReward with the
            // shifted day.
            View.ItemRewardText.text = LocalizationService._("+{0}", DailyBonusService.GetReward());
            View.ItemLeftRewardText.text = LocalizationService._("+{0}", DailyBonusService.GetDayReward(DailyBonusService.Day - 1));
            View.ItemRightRewardText.text = LocalizationService._("+{0}", DailyBonusService.GetDayReward(DailyBonusService.Day + 1));
        }

        private void OnCloseButtonClicked()
        {
            PlayAudio.Dispatch(Sounds.Instance.UiClick, 1);
            ViewManagerService.Destroy<DailyBonusView>();
        }

        private void Animate()
        {
            // Running tweens on the item and check mark are killed before their scale is zeroed,
            // so a leftover tween cannot pull them back up while the reveal runs.
            View.Item.DOKill();
            View.Item.localScale = Vector3.zero;

            View.CheckMark.DOKill();
            View.CheckMark.localScale = Vector3.zero;

            // Built paused, so nothing runs until the main reveal calls Play on it after the item
            // settles. It shows the first star group, waits 0.15 s, shows the second group, waits
            // 0.15 s, then the check mark grows to 1.2 over 0.5 s and returns to 1 over 0.5 s.
            var starSequence = DOTween.Sequence();
            starSequence.Pause()
                .AppendCallback(() => { ActiveStars(View.StarsFirst); })
                .AppendInterval(0.15f)
                .AppendCallback(() => { ActiveStars(View.StarsLast); })
                .AppendInterval(0.15f)
                .Append(View.CheckMark.DOScale(Vector3.one * 1.2f, 0.5f))
                .Append(View.CheckMark.DOScale(Vector3.one, 0.5f));

            // Item scales up over 1.2 s, spins over 0.9 s and settles over 0.4 s, then starts starSequence
            // and waits 1.4 s before the idle pulse.
            var seq = DOTween.Sequence();
            seq.Append(View.Item.DOScale(Vector3.one * 1.1f, 1.2f))
                .Append(View.Item.DORotate(new Vector3(0, -360, 0), 0.9f, RotateMode.FastBeyond360))
                .Append(View.Item.DOScale(Vector3.one, 0.4f))
                .AppendCallback(() => { View.Particles.Play(); })
                .AppendCallback(() => { starSequence.Play(); })
                .AppendInterval(1.4f)
                .AppendCallback(ItemLoop);
            // Stored so that a removal during the reveal can kill it; ItemLoop later overwrites it
            // with the pulse.
            _sequence = seq;
        }

        /// <summary>
        /// Endless pulse of 0.5 s up and 0.5 s down; SetLoops(-1) never stops it on its own, so
        /// OnRemove kills it.
        /// </summary>
        private void ItemLoop()
        {
            var seq = DOTween.Sequence();
            seq.Append(View.Item.DOScale(Vector3.one * 1.1f, 0.5f))
                .Append(View.Item.DOScale(Vector3.one, 0.5f))
                .SetLoops(-1);
            _sequence = seq;
        }

        private void ActiveStars(Image[] stars)
        {
            // Null entries in the array are skipped, and every other star fades to full alpha over
            // 0.2 s, all starting together.
            for (var i = 0; i < stars.Length; i++)
            {
                if (stars[i] == null)
                {
                    continue;
                }

                stars[i].DOFade(1, 0.2f);
            }
        }

        public override void OnRemove()
        {
            BreadcrumbsService.Pop(View);

            LanguageChanged.RemoveListener(OnLanguageChanged);
            // Stops the pulse, or the reveal before it starts the pulse.
            _sequence.Kill();

            // The reward is read before Collect, so the amount dispatched is the one the view
            // displayed. The claim happens on removal rather than in the close handler.
            var reward = DailyBonusService.GetReward();
            DailyBonusService.Collect();
            // From is the item's world position, which gives the diamond reward a starting point
            // on screen.
            GiveDiamonds.Dispatch(new GiveDiamondsVO { Diamonds = reward, From = View.Item.transform.position });
            // Fired after the diamonds are dispatched, so subscribers to the view's OnDestroyed
            // signal react once the reward is already sent.
            View.OnDestroyed.Dispatch();
        }
    }
}
