/*
 * Feeds hand-built match results to ISuperRummyService.CalculateScore to check the default
 * remote-config formulas at level 3, the extra points for the lucky number, and a formula that
 * fails to evaluate. It also checks the ten points CheckLuckyNumberPlacing gives when the lucky
 * cell holds its own number.
 */
using System.Collections.Generic;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Signals;
using Assets.Game.Scripts.SuperRummyService.Services.VOs;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Main.Scripts;
using Firebase.RemoteConfig;
using Xunit;

namespace Tests.Game
{
    public class ScoringTests : GameRulesTest
    {
        // Six matched tiles, all destroyed, as MatchService.Apply hands them to the score.
        private MatchApplyResultVO SixMatched(bool booster)
        {
            var match = new MatchResultVO { Tile = booster ? TileVO.Booster(BoosterType.Tnt) : TileVO.Normal(TileColor.Red, 5) };
            var applied = new MatchApplyResultVO { MatchResult = match };
            for (var x = 0; x < 6; x++)
            {
                // x % 5 and x / 5 walk six cells: (0,0) to (4,0), then (0,1).
                var cell = Game<IGridModel>().GetCell(x % 5, x / 5);
                match.Matches.Add(cell);
                applied.DestroyedTiles.Add(cell);
            }

            return applied;
        }

        /// <summary>
        /// Traced: 3 * 6 = 18 times max(1, 2 * 2) = 4 gives 72, and ScoreWithoutBonus is 72 less
        /// the bonus of 4. The lucky row adds 25 at lucky level 1 to make 97. The thawed row adds
        /// 25 + 3 * 10 = 55 to make 127. Each non-booster row keeps 4 diamonds.
        /// </summary>
        [Theory]
        [InlineData(false, false, false, 72, "x4", 68, 4)] // the defaults' example: 3 * 6 * max(1, (6 - 4) * 2), bonus 2^2
        [InlineData(true, false, false, 18, "", 18, 0)] // a booster scores level * matched, no bonus, no diamonds
        [InlineData(false, true, false, 97, "x4", 93, 4)] // spending the lucky number adds 25 per lucky level
        [InlineData(false, false, true, 127, "x4", 123, 4)] // a thawed tile shows the lucky number: 25 + level * 10
        public void DefaultFormulasScoreSixMatchedAtLevelThree(bool booster, bool lucky, bool thawedLucky, int score, string bonus, int withoutBonus, int diamonds)
        {
            // 151 is past the 150 that starts level 3, which the next line confirms.
            Game<IIngameModel>().Score = 151;
            Assert.Equal(3, Game<IIngameModel>().Level);
            var match = SixMatched(booster);
            match.MatchResult.UsingLuckyNumber = lucky;
            var luckyCell = Game<ISuperRummyService>().LuckyNumberCell;
            if (thawedLucky)
            {
                // A plain tile of the lucky number, listed among the level-down tiles, stands for
                // an ice tile thawed onto that number.
                luckyCell.Type = TileVO.Normal(TileColor.Blue, luckyCell.LuckyNumber);
                match.LevelDownTiles.Add(luckyCell);
            }

            var result = Game<ISuperRummyService>().CalculateScore(match);

            Assert.Equal(score, result.Score);
            Assert.Equal(bonus, result.BonusString);
            Assert.Equal(withoutBonus, result.ScoreWithoutBonus);
            Assert.Equal(diamonds, result.Diamonds);
            // Spending the lucky number raises LuckyNumberLevel from 0 to 1 and clears
            // LuckyNumberCell; without it, both stay as they were.
            Assert.Equal(lucky ? 1 : 0, Game<IIngameModel>().LuckyNumberLevel);
            Assert.Equal(lucky, Game<ISuperRummyService>().LuckyNumberCell == null);
            Assert.Equal(thawedLucky, luckyCell.LuckyNumberPlacingBonusGived);
        }

        [Fact]
        public void TheLuckyNumberOnItsCellGivesTenPointsOnce()
        {
            var service = Game<ISuperRummyService>();
            var lucky = service.LuckyNumberCell;
            var placed = 0;
            Game<LuckyNumberCellPlacedSignal>().AddListener((cell, tile) => placed++);

            // A number one off the lucky number earns nothing.
            lucky.Type = TileVO.Normal(TileColor.Red, lucky.LuckyNumber + 1);
            service.CheckLuckyNumberPlacing();
            Assert.Equal(0, Game<IIngameModel>().Score);

            lucky.Type = TileVO.Normal(TileColor.Red, lucky.LuckyNumber);
            service.CheckLuckyNumberPlacing();
            // The second call with the right number adds nothing more, so the score stays at 10,
            // while the placed signal is expected twice over the three calls.
            service.CheckLuckyNumberPlacing();
            Assert.Equal(10, Game<IIngameModel>().Score);
            Assert.Equal(2, placed);
        }

        [Fact]
        public void AFetchedFormulaThatFailsScoresNothing()
        {
            // Both scoring expressions are replaced: one has an unclosed bracket, the other names
            // a variable no formula defines.
            FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object>
            {
                { FirebaseConstants.RemoteConfig.Scoring.CalculationExpression, "level * (matched" },
                { FirebaseConstants.RemoteConfig.Scoring.BonusOnlyCalculationExpression, "max(1, nothing)" },
            });

            var result = Game<ISuperRummyService>().CalculateScore(SixMatched(false));

            // The failure must come back as a score of 0 and an empty bonus string; an exception
            // would fail the test.
            Assert.Equal(0, result.Score);
            Assert.Equal("", result.BonusString);
        }
    }
}
