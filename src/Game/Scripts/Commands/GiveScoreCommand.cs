using Assets.Game.Scripts.Signals;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.VOs;
using Assets.Game.Scripts.Views;
using Assets.Main.Scripts.Models.VOs;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine;

namespace Assets.Game.Scripts.Commands
{
    // ReSharper disable once ClassNeverInstantiated.Local
    internal class GiveScoreCommand : Command
    {
        [Inject]
        public MatchApplyResultVO Result { get; set; }

        [Inject]
        public ISuperRummyService SuperRummyService { get; set; }

        [Inject]
        public ScoreAppliedSignal ScoreApplied { get; set; }
        [Inject]
        public GiveDiamondsSignal GiveDiamonds { get; set; }

        /// <summary>
        /// The grid view adds the score to the model when its score animation ends. Diamonds for a
        /// big match fly from the match's origin cell.
        /// </summary>
        public override void Execute()
        {
            var score = SuperRummyService.CalculateScore(Result);
            ScoreApplied.Dispatch(Result, score);

            if (score.Diamonds <= 0) return;

            var from = Vector2.zero;
            foreach (var cell in Object.FindObjectsOfType<GridTileView>())
            {
                if (cell.Cell.Equals(Result.MatchResult.Origin)) from = cell.transform.position;
            }
            GiveDiamonds.Dispatch(new GiveDiamondsVO { Diamonds = score.Diamonds, From = from });
        }
    }
}
