/*
 * Handles the end of a game. It stores the game's score and level in the application model and
 * hides the banner. It then shows GameOverView, first playing a game-over ad when ads are allowed
 * and the chosen ad is ready. In that ad case it shows a loading view, loads the ad to play, and
 * creates GameOverView only when AdCompleted reports that ad type.
 */
using Assets.Core.AdService;
using Assets.Core.AdService.Enums;
using Assets.Core.AdService.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Main.Scripts.Commands
{
    class ShowGameOverCommand : Command
    {
        private AdType _adType;

        public ShowGameOverCommand()
        {
        }

        [Inject]
        public IApplicationModel ApplicationModel { get; set; }

        [Inject]
        public Core.ViewManagerService.Services.Interfaces.IViewManagerService ViewManagerService { get; set; }

        [Inject]
        public IAdService AdService { get; set; }

        [Inject]
        public AdCompletedSignal AdCompleted { get; set; }
        
        [Inject]
        public IIngameModel IngameModel { get; set; }
        
        [Inject]
        public IFirebaseService FirebaseService { get; set; }

        public override void Execute()
        {
            // TotalScore accumulates across games, while HighScore and MaxLevel are assigned this
            // game's values.
            ApplicationModel.HighScore = IngameModel.Score;
            ApplicationModel.MaxLevel = IngameModel.Level;
            ApplicationModel.TotalScore += IngameModel.Score;
            
            AdService.Hide(AdType.Banner);

            if (!ApplicationModel.NoAds)
            {
                // Retain lets the ad path release later from OnAdCompleted. The not-ready path
                // falls through to the same Release below.
                Retain();
                _adType = FirebaseService.CalculateGameOverAdType();
                
                if (AdService.IsReady(_adType))
                {
                    AdCompleted.AddListener(OnAdCompleted);
                    ViewManagerService.Get<LoadingView>();
                    // With showWhenReady true, the ready ad is loaded and expected to play, which ends in
                    // AdCompleted.
                    AdService.Load(_adType, showWhenReady: true);
                    return;
                }
                // The ad is preloaded without showing it, and the game-over view appears at once.
                AdService.Load(_adType, showWhenReady: false);
            }

            ViewManagerService.Create<GameOverView>();
            Release();
        }

        private void OnAdCompleted(AdType type, bool success)
        {
            // Completions of other ad types are ignored, and success is not checked.
            if (type != _adType)
            {
                return;
            }

            ViewManagerService.Destroy<LoadingView>();
            AdCompleted.RemoveListener(OnAdCompleted);
            ViewManagerService.Create<GameOverView>();
            Release();
        }
    }
}
