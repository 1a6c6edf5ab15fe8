/*
 * Deals thousands of tiles through ITileGeneratorService at chosen levels and checks them against
 * the defaults in the class comment. It checks how often ice and concrete appear and at what tile
 * level, and which numbers and colours occur. It also checks that no colour-number pair is dealt
 * more than twice, counting tiles already on the board.
 */
using System.Linq;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Xunit;

namespace Tests.Game
{
    // Defaults: ice from level 10 at 10%, concrete from level 30 at 5% (a roll of 0..99 under the percentage, then an
    // even pick among none and the rolled kinds), green from level 20.
    public class TileGenerationTests : GameRulesTest
    {
        /// <summary>
        /// 4000 draws keep the sampled rates steady enough for the 30% bands used below.
        /// </summary>
        private const int Draws = 4000;

        private TileVO[] Deal(int level)
        {
            // One point past GetLevelScore(level - 1) puts the model in the wanted level, which
            // the next line confirms before dealing.
            Game<IIngameModel>().Score = Game<IIngameModel>().GetLevelScore(level - 1) + 1;
            Assert.Equal(level, Game<IIngameModel>().Level);
            return Enumerable.Range(0, Draws).Select(i => Game<ITileGeneratorService>().Generate()).ToArray();
        }

        [Theory]
        [InlineData(9, 0, 0)]
        [InlineData(10, 0.05, 0)] // 10/100 rolled, half of them picked
        [InlineData(30, 0.0492, 0.0242)]
        public void IceAndConcreteComeAtTheirLevelsAndRates(int level, double ice, double concrete)
        {
            var tiles = Deal(level);

            var iced = tiles.Where(t => t.VisualType == TileVisualType.Ice).ToArray();
            var concreted = tiles.Where(t => t.VisualType == TileVisualType.Concrete).ToArray();
            // Each rate must fall within 30% of its expected value either way; an expected rate of
            // 0 allows only a count of 0.
            Assert.InRange((double)iced.Length / Draws, ice * 0.7, ice * 1.3);
            Assert.InRange((double)concreted.Length / Draws, concrete * 0.7, concrete * 1.3);
            Assert.All(iced, t => Assert.Equal(1, t.Level));
            Assert.All(concreted, t => Assert.Equal(2, t.Level));
            Assert.All(tiles.Where(t => t.VisualType == TileVisualType.None), t => Assert.Equal(0, t.Level));
        }

        [Theory]
        [InlineData(1, 4, 4)] // below level 5 the numbers still go to 4
        [InlineData(7, 7, 4)]
        [InlineData(20, 20, 5)] // green joins
        public void NumbersGoUpToTheLevelAndGreenJoinsLate(int level, int top, int colors)
        {
            var tiles = Deal(level);

            // Every number from 1 to top must appear and none above it; Distinct and OrderBy
            // reduce the deal to that sorted list.
            Assert.Equal(Enumerable.Range(1, top), tiles.Select(t => t.Number).Distinct().OrderBy(n => n));
            Assert.Equal(colors, tiles.Select(t => t.Color).Distinct().Count());
            Assert.DoesNotContain(tiles, t => t.Color == TileColor.None);
        }

        [Fact]
        public void NoTileIsDealtMoreThanTwiceCountingTheBoard()
        {
            Put(0, 0, TileVO.Normal(TileColor.Red, 1));
            Put(1, 0, TileVO.Normal(TileColor.Red, 1));

            var hand = Game<ITileGeneratorService>().Generate(40);

            var dealt = hand.Where(t => t != null).ToArray();
            // With the level-1 pool of numbers 1 to 4 in four colours, 16 pairs twice each is 32,
            // less the two red 1s already on the board, at most 30.
            Assert.InRange(dealt.Length, 28, 30);
            Assert.DoesNotContain(dealt, t => t.Equals(TileVO.Normal(TileColor.Red, 1)));
            // color * 100 + number gives each colour-number pair its own key, since numbers stay
            // below 100.
            Assert.All(dealt.GroupBy(t => (int)t.Color * 100 + t.Number), g => Assert.InRange(g.Count(), 1, 2));
        }
    }
}
