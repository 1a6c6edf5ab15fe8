using Assets.Game.Scripts.SuperRummyService.Enums;
using Xunit;

namespace Tests.Game
{
    public class TileRulesTests
    {
        [Fact]
        public void CoveredTilesHaveTheirLayerCount()
        {
            Assert.Equal(1, TileVisualType.Ice.ToLevel());
            Assert.Equal(2, TileVisualType.Concrete.ToLevel());
            Assert.Equal(0, TileVisualType.None.ToLevel());
        }
    }
}
