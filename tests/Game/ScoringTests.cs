using Assets.Main.Scripts.B83.ExpressionParser;
using Xunit;

namespace Tests.Game
{
    public class ScoringTests
    {
        // The built-in formulas of SuperRummyService.CalculateScore.
        private const string Score = "((level * matched) * max(1, ((matched - 4) * 2) * notBooster)) + (unfreezed * 25) + (newTiles * 30 * notBooster) + ( level * luckyPlaced * 10) + (min(100, luckyUsedLevel) * 25 * notBooster)";
        private const string Bonus = "max(1, (2 ^ (destroyed - 4) * notBooster))";

        private static ExpressionParser Parser(int level, int matched, bool booster)
        {
            var parser = new ExpressionParser();
            parser.AddConst("level", () => level);
            parser.AddConst("isBooster", () => booster ? 1 : 0);
            parser.AddConst("notBooster", () => booster ? 0 : 1);
            parser.AddConst("matched", () => matched);
            parser.AddConst("destroyed", () => matched);
            foreach (var name in new[] { "unfreezed", "newTiles", "luckyUsedLevel", "luckyPlaced" })
                parser.AddConst(name, () => 0);
            return parser;
        }

        [Fact]
        public void DefaultFormulasGiveTheScoresTheirCommentsState()
        {
            Assert.Equal(72, (int)Parser(3, 6, false).Evaluate(Score));
            Assert.Equal(4, (int)Parser(3, 6, false).Evaluate(Bonus));
            Assert.Equal(18, (int)Parser(3, 6, true).Evaluate(Score));
            Assert.Equal(1, (int)Parser(3, 6, true).Evaluate(Bonus));
        }
    }
}
