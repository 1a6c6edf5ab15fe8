using System.Collections.Generic;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Models.Signals;
using Xunit;

namespace Tests.Game
{
    // The default ranges: level n starts above 25 * n * (n - 1) points, for levels 1 to 100.
    public class LevelTests : GameRulesTest
    {
        [Theory]
        [InlineData(50, 1)]
        [InlineData(51, 2)]
        [InlineData(151, 3)]
        [InlineData(495001, 101)] // past the table each level spans its last entry: 100 is 247500 to 495000
        public void TheScoreSetsTheLevel(int score, int level)
        {
            var ups = new List<int>();
            Game<LevelUpSignal>().AddListener(ups.Add);

            Game<IIngameModel>().Score = score;

            Assert.Equal(level, Game<IIngameModel>().Level);
            Assert.Equal(level > 1 ? new[] { level } : new int[0], ups);
        }

        [Theory]
        [InlineData(2, 150)] // inside the table: where the next level starts
        [InlineData(99, 247500)] // the table's last entry
        [InlineData(100, 495000)] // past the table: the last entry times (level + 2 - 100)
        public void LevelScoreIsWhereTheNextLevelStarts(int level, int score)
        {
            Assert.Equal(score, Game<IIngameModel>().GetLevelScore(level));
        }

        [Theory]
        [InlineData(100)] // halfway through level 2 (50 to 150)
        [InlineData(245025)] // halfway through level 99 (242550 to 247500)
        [InlineData(371250)] // halfway through level 100 (247500 to 495000)
        public void ProgressIsTheShareOfTheLevelsRange(int score)
        {
            Game<IIngameModel>().Score = score;

            Assert.Equal(0.5f, Game<IIngameModel>().GetLevelProgress());
        }
    }
}
