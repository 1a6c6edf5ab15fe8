/*
 * Fills an info item with a localized title and a sample score for a match of View.Count tiles,
 * and opens a how-to view when its button is pressed. On registration it subscribes to language
 * changes and renders once immediately, so the texts are built at start and again on every later
 * language switch. To render, it builds a mock match result of identical black tiles at the
 * current level and passes it to the score service. The score, diamonds and bonus are then written
 * into whichever text fields the view has assigned, and the listener is removed in OnRemove.
 */
using Assets.Main.Scripts.Services.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.VOs;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Game.Scripts.SuperRummyService.Enums;

namespace Assets.Main.Scripts.Views.InfoViews
{
    internal class InfoItemViewMediator : Mediator
    {
        [Inject]
        public InfoItemView View { get; set; }

        [Inject]
        public ILocalizationService LocalizationService { get; set; }

        [Inject]
        public LanguageChangedSignal LanguageChanged { get; set; }

        [Inject]
        public IViewManagerService ViewManagerService { get; set; }

        [Inject]
        public IIngameModel IngameModel { get; set; }

        [Inject]
        public ISuperRummyService SuperRummyService { get; set; }

        public override void OnRegister()
        {
            LanguageChanged.AddListener(OnLanguageChanged);
            // Calls the handler directly so the texts are filled before any language change signal
            // fires.
            OnLanguageChanged(LocalizationService.GetCurrentLanguage());

            View.Button.onClick.AddListener(OnClicked);
        }

        private void OnClicked()
        {
            var view = ViewManagerService.Create<HowToView>();
            // Hands the view's Animation value to the new how-to view's Type, so each info item
            // opens its own explanation.
            view.Type = View.Animation;
        }

        private void OnLanguageChanged(UnityEngine.SystemLanguage language)
        {
            var title = string.Empty;

            // Counts outside 2 to 9 match no case and leave the title empty. Counts 3 to 5 choose
            // between a run and a set by View.Ordered; for example, Count 4 with Ordered false
            // gives "{0} of a kind" formatted with 4.
            switch (View.Count)
            {
                case 2:
                    title = LocalizationService._("Double");
                    break;
                case 3:
                case 4:
                case 5:

                    title = (View.Ordered)
                        ? LocalizationService._("{0} tiles in order", View.Count)
                        : LocalizationService._("{0} of a kind", View.Count);

                    break;
                case 6:
                case 7:
                case 8:
                case 9:
                    title = LocalizationService._("{0} tiles", View.Count);
                    break;
            }

            var apply = new MatchApplyResultVO
            {
                DestroyedTiles = new System.Collections.Generic.List<GridCellVO>(),
                NewTiles = new System.Collections.Generic.List<GridCellVO>(),
                LevelDownTiles = new System.Collections.Generic.List<GridCellVO>(),
                MatchResult = new MatchResultVO()
                {
                    Matches = new System.Collections.Generic.List<GridCellVO>(),
                    Tile = TileVO.Normal(TileColor.Black, IngameModel.Level)
                }
            };

            // Every cell has the same tile type and position (0,0) and goes into both
            // DestroyedTiles and Matches, so the score is computed as if View.Count tiles were
            // cleared.
            for (var i = 0; i < View.Count; i++)
            {
                var tile = TileVO.Normal(TileColor.Black, IngameModel.Level);
                var cell = new GridCellVO
                {
                    Type = tile,
                    Position = new GridPositionVO
                    {
                        X = 0,
                        Y = 0
                    },
                    LuckyNumber = 0,
                    LuckyNumberPlacingBonusGived = true
                };

                apply.DestroyedTiles.Add(cell);
                apply.MatchResult.Matches.Add(cell);

                // For a count of 4 or more, exactly one cell is added to NewTiles, on the first
                // pass. Count 3 leaves NewTiles empty, and Count 5 still gives only one entry.
                if (View.Count >= 4 && apply.NewTiles.Count == 0)
                {
                    apply.NewTiles.Add(cell);
                }
            }

            var score = SuperRummyService.CalculateScore(apply);
            
            // score.Score both picks the singular or plural form and fills the {0} placeholder.
            var scoreText = LocalizationService._n(
                "{0} Point",
                "{0} Points",
                score.Score,
                score.Score
            );
            
            var diamondsText = (score.Diamonds > 0) ? score.Diamonds.ToString() : string.Empty;
            var bonusText = score.BonusString;

            if (View.TitleText != null)
                View.TitleText.text = title;

            if (View.ScoreText != null)
                View.ScoreText.text = scoreText;

            if (View.Diamonds != null)
                View.Diamonds.text = (!string.IsNullOrEmpty(diamondsText) && diamondsText != "0") ? diamondsText : string.Empty;

            if (View.Multiplier != null)
                View.Multiplier.text = (!string.IsNullOrEmpty(bonusText) && bonusText != "0" && bonusText != "x0") ? bonusText : string.Empty;
        }

        public override void OnRemove()
        {
            LanguageChanged.RemoveListener(OnLanguageChanged);
        }
    }
}
