/*
 * Plays a self-closing checkpoint banner: the container rises into view, spins, shows particles,
 * waits, leaves upward, and then the view is destroyed. The title and level texts are localized on
 * registration and on every language change. OnRemove kills the sequence so its closing callback
 * cannot run after the view is removed.
 */
using Assets.Core.AdService.Enums;
using Assets.Core.AdService.Interfaces;
using Assets.Core.AnalyticsService.Services.Interfaces;
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using DG.Tweening;
using UnityEngine;

namespace Assets.Main.Scripts.Views
{
    class CheckpointIngameViewMediator : Mediator
	{
        private Sequence _sequence;

        [Inject] public CheckpointIngameView View { get; set; }
        [Inject] public IViewManagerService ViewManagerService { get; set; }

        [Inject] public ILocalizationService LocalizationService { get; set; }
        [Inject] public LanguageChangedSignal LanguageChanged { get; set; }
        [Inject] public IBreadcrumbsService BreadcrumbsService { get; set; }

        public override void OnRegister()
        {
            BreadcrumbsService.Add(View, false);

            LanguageChanged.AddListener(OnLanguageChanged);
            OnLanguageChanged(LocalizationService.GetCurrentLanguage());

            View.CloseButton.onClick.AddListener(OnCloseButtonClicked);

            // Starts 900 units below centre. The sequence then runs a 0.5 s rise, a 0.5 s full
            // turn around Y, particles on, a 1.5 s hold and a 0.3 s exit to 900 above, 2.8 s in
            // all before closing.
            View.Container.anchoredPosition = new Vector2(0, -900);
            _sequence = DOTween.Sequence();
            _sequence.Append(View.Container.DOAnchorPos(Vector2.zero, 0.5f));
            // FastBeyond360 makes the -360 target a full turn instead of no rotation.
            _sequence.Append(View.Container.DORotate(new Vector3(0, -360, 0), 0.5f, RotateMode.FastBeyond360));
            _sequence.AppendCallback(() => 
            {
                View.Particles.gameObject.SetActive(true);
            });
            _sequence.AppendInterval(1.5f);
            _sequence.Append(View.Container.DOAnchorPos(new Vector2(0, 900), 0.3f));
            _sequence.AppendCallback(OnCloseButtonClicked);
        }

        private void OnLanguageChanged(SystemLanguage language)
		{
            View.TitleText.text = LocalizationService._("CHECKPOINT");
            View.LevelText.text = LocalizationService._("LVL {0}", View.Level);
        }

        private void OnCloseButtonClicked()
		{
            ViewManagerService.Destroy(View);
        }

        public override void OnRemove()
		{
            BreadcrumbsService.Pop(View);
            if (_sequence != null)
			{
                _sequence.Kill();
                _sequence = null;
			}
            LanguageChanged.RemoveListener(OnLanguageChanged);
            View.OnDestroyed.Dispatch();
        }
    }
}
