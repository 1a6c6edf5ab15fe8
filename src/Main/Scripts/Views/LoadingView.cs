/*
 * Shows a looping animation of images and destroys the view after Timeout seconds. The mediator
 * rebuilds the animation and the timer each time the view is enabled, stops the timer when it is
 * disabled and stops both when it is removed.
 */
using Assets.Core.AnalyticsService.Services.Interfaces;
using Assets.Core.AudioService.Services.Interfaces;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using DG.Tweening;
using UnityEngine;

namespace Assets.Main.Scripts.Views
{
    class LoadingView : View
    {
        public RectTransform[] Images;
        [HideInInspector]
        public float Timeout = 30;
    }

    class LoadingViewMediator : Mediator
    {
        private Sequence _sequence;
        private Tween _timer;

        [Inject]
        public LoadingView View { get; set; }

        [Inject]
        public IViewManagerService ViewManagerService { get; set; }

        public override void OnEnabled()
        {
            // Clears the previous run first, so re-enabling starts a fresh animation and a full
            // timeout.
            KillSequence();
            KillTimer();

            _sequence = DOTween.Sequence();

            // Each image rises from -175 to 0 in 0.3 s, pauses 0.2 s and leaves to 175 in 0.3 s,
            // so one image takes 0.8 s and three images make a 2.4 s loop.
            for (var i = 0; i < View.Images.Length; i++)
            {
                var image = View.Images[i];

                image.anchoredPosition = new Vector2(0, -175);
                _sequence.Append(
                    image.DOAnchorPosY(0, 0.3f).SetEase(Ease.OutBack)
                );
                _sequence.AppendInterval(0.2f);
                _sequence.Append(
                    image.DOAnchorPosY(175, 0.3f).SetEase(Ease.InBack)
                );
            }

            // A loop count of -1 repeats the whole sequence until it is killed.
            _sequence.SetLoops(-1, LoopType.Restart);

            if (View.Timeout <= 0)
                View.Timeout = 30;

            _timer = DOVirtual.DelayedCall(View.Timeout, OnTimeout);
        }

        private void OnTimeout()
        {
            ViewManagerService.Destroy(View);
        }

        public override void OnDisabled()
        {
            KillTimer();
        }

        private void KillSequence()
        {
            if (_sequence != null)
            {
                _sequence.Kill(false);
                _sequence = null;
            }
        }

        private void KillTimer()
        {
            if (_timer != null)
            {
                _timer.Kill(false);
                _timer = null;
            }
        }

        public override void OnRemove()
        {
            KillSequence();
            KillTimer();
        }
    }
}
