/*
 * Restarts the game as a chain of signal callbacks while a loading view is shown. It first
 * dispatches DestroyGame and waits for GameDestroyed, then dispatches CreateGame and waits for
 * GameCreated. After creation it may show a game-over ad and wait for that ad type's AdCompleted.
 * Every path ends the same way: it removes the loading view, dispatches GameRestarted and releases
 * the command. Retain in Execute keeps the command alive across these callbacks.
 */
using Assets.Core.AdService;
using Assets.Core.AdService.Enums;
using Assets.Core.AdService.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Signals;
using Assets.Main.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Debug = UnityEngine.Debug;

namespace Assets.Main.Scripts.Commands
{
	class RestartGameCommand : Command
    {
        /// <summary>
        /// Set in OnGameCreated and compared in OnAdCompleted, so only the completion of the ad
        /// this command showed ends the restart.
        /// </summary>
        private AdType _adType;

        public RestartGameCommand()
        {

        }

		[Inject]
		public bool ShowAd { get; set; }

        [Inject]
        public CreateGameSignal CreateGame { get; set; }

        [Inject]
        public DestroyGameSignal DestroyGame { get; set; }

        [Inject]
        public GameCreatedSignal GameCreated { get; set; }

        [Inject]
        public GameDestroyedSignal GameDestroyed { get; set; }

        [Inject]
        public GameRestartedSignal GameRestarted { get; set; }

        [Inject]
        public AdCompletedSignal AdCompleted { get; set; }

        [Inject]
        public IAdService AdService { get; set; }

        [Inject]
        public IApplicationModel ApplicationModel { get; set; }

        [Inject]
        public Core.ViewManagerService.Services.Interfaces.IViewManagerService ViewManagerService { get; set; }

        [Inject]
        public IFirebaseService FirebaseService { get; set; }

        public override void Execute()
        {
            ViewManagerService.Get<LoadingView>();
            // Called before any dispatch, so the command outlives Execute until one of the two
            // Release calls below runs.
            Retain();
            // The listener is added before DestroyGame is dispatched, so a GameDestroyed raised
            // synchronously during the dispatch is still caught.
            GameDestroyed.AddOnce(OnGameDestroyed);
            DestroyGame.Dispatch();
        }

        private void OnGameDestroyed()
        {
            GameDestroyed.RemoveListener(OnGameDestroyed);
            GameCreated.AddOnce(OnGameCreated);
            CreateGame.Dispatch();
        }

        private void OnGameCreated()
        {
            GameDestroyed.RemoveListener(OnGameDestroyed);
            GameCreated.RemoveListener(OnGameCreated);

            // An ad is considered only when ads are not disabled and ShowAd was injected true. For
            // example, NoAds false with ShowAd false skips straight to finishing the restart.
            if (!ApplicationModel.NoAds && ShowAd)
            {
                _adType = FirebaseService.CalculateGameOverAdType();

                if (AdService.IsReady(_adType))
                {
                    // Listens only while its ad shows, and past the completions of other ad types,
                    // until OnAdCompleted removes it.
                    AdCompleted.AddListener(OnAdCompleted);
                    AdService.Show(_adType);
                    return;
                }
            }

            // Reached when no ad is due or the chosen ad is not ready, so the restart finishes
            // without waiting.
            ViewManagerService.Destroy<LoadingView>();
            GameRestarted.Dispatch();
            Release();
        }

        private void OnAdCompleted(AdType type, bool success)
        {
            // The success flag is not checked, so a failed ad of the chosen type still completes
            // the restart.
            if (type != _adType)
            {
                return;
            }

            AdCompleted.RemoveListener(OnAdCompleted);

            ViewManagerService.Destroy<LoadingView>();
            GameRestarted.Dispatch();
            Release();
        }
    }
}
