using System.Linq;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Signals;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Main.Scripts.Models.Interfaces;
using Xunit;

namespace Tests.Game
{
    public class MatchingTests : GameRulesTest
    {
        // Lays the tiles (written as GameTest.Tile reads them) along row 2 from the left (or down column 2 from the top); the last one is the tile just dropped.
        private GridCellVO PlaceRow(string row, bool down = false)
        {
            var tiles = row.Split(' ');
            for (var i = 0; i < tiles.Length; i++) Put(down ? 2 : i, down ? i : 2, GameTest.Tile(tiles[i]));
            return Game<IGridModel>().GetCell(down ? 2 : tiles.Length - 1, down ? tiles.Length - 1 : 2);
        }

        [Theory]
        [InlineData("R7 B7 K7", 3, false)] // a set: one number in three colours
        [InlineData("R7 R7 B7", 0, false)] // a set needs three different colours
        [InlineData("R4 R5 R6", 3, false)] // a run in one colour
        [InlineData("R4 J R6", 3, false)] // a joker stands in a run
        [InlineData("R4 JR R6", 3, false)] // so does a joker of the run's colour
        [InlineData("R4 JB R6", 0, false)] // but not one of another colour
        [InlineData("R7 J K7", 3, false)] // a joker completes a set
        [InlineData("R4 B5 R6", 0, false)] // a run keeps its colour
        [InlineData("R8 R8", 2, false)] // two equal tiles side by side
        [InlineData("R3 R13", 2, true)] // same colour and last digit
        [InlineData("R3 B13", 0, false)] // last numbers need one colour
        public void DroppedTileMatchesWhatTheRowMakes(string row, int matched, bool lastNumbers)
        {
            var lastNumbersFound = 0;
            Game<FoundLastNumbersMatchSignal>().AddListener(() => lastNumbersFound++);
            var cell = PlaceRow(row);

            var match = Game<IMatchService>().Find(cell.Type, cell);
            var applied = Game<IMatchService>().Apply(match);

            Assert.Equal(matched, match.Matches.Count);
            Assert.Equal(lastNumbers, match.FoundLastNumber);
            Assert.Equal(lastNumbers ? 1 : 0, lastNumbersFound);
            Assert.Equal(matched, applied.DestroyedTiles.Count);
            Assert.Equal(matched > 0, cell.IsEmpty());
        }

        [Theory]
        [InlineData("K9 R3 R4 R5", 3)] // a run down a column
        [InlineData("K9 R3 R13", 2)] // last numbers one above the other
        public void ColumnsMatchAsRowsDo(string column, int matched)
        {
            var cell = PlaceRow(column, true);

            Assert.Equal(matched, Game<IMatchService>().Find(cell.Type, cell).Matches.Count);
        }

        [Theory]
        [InlineData(5, true)]
        [InlineData(6, false)]
        public void AMatchUsesTheLuckyNumberWhenItsCellHoldsThatNumber(int luckyNumber, bool used)
        {
            var cell = PlaceRow("R4 R5 R6");
            Game<IGridModel>().GetCell(1, 2).LuckyNumber = luckyNumber;

            Assert.Equal(used, Game<IMatchService>().Find(cell.Type, cell).UsingLuckyNumber);
        }

        [Theory]
        [InlineData("R4 R5 R6 R7", null, 1)]
        [InlineData("R4 R5 R6 R7 R8", "R8", 2)]
        public void BigMatchGivesMovesAndLeavesAJoker(string row, string above, int moves)
        {
            var before = Get<IApplicationModel>().Moves;
            var cell = PlaceRow(row);
            var ice = Put(1, 2, TileVO.Ice(TileColor.Red, 5));
            if (above != null) Put(cell.Position.X, 1, GameTest.Tile(above));

            var match = Game<IMatchService>().Find(cell.Type, cell);
            var applied = Game<IMatchService>().Apply(match);

            Assert.Equal(row.Split(' ').Length + (above == null ? 0 : 1), match.Matches.Count);
            Assert.Equal(before + moves, Get<IApplicationModel>().Moves);
            Assert.True(cell.Type.IsJoker(TileColor.None));
            Assert.Equal(0, ice.Type.Level);
            Assert.Contains(ice, applied.LevelDownTiles);
            Assert.Equal(new[] { cell }, Game<IMatchService>().Queue.ToArray());
        }

        [Theory]
        [InlineData(BoosterType.HorizontalBomb, 2, 3, 1, 1)] // row 3: the red 4 goes, the ice thaws
        [InlineData(BoosterType.VerticalBomb, 1, 2, 2, 0)] // column 1: the red 4 and the black 9
        [InlineData(BoosterType.Tnt, 2, 2, 2, 1)] // the whole board
        public void BoostersHitTheirRowColumnOrBoard(BoosterType booster, int x, int y, int destroyed, int thawed)
        {
            Put(1, 3, TileVO.Normal(TileColor.Red, 4));
            Put(4, 3, TileVO.Ice(TileColor.Blue, 6));
            Put(1, 0, TileVO.Normal(TileColor.Black, 9));

            var match = Game<IMatchService>().Find(TileVO.Booster(booster), Game<IGridModel>().GetCell(x, y));
            var applied = Game<IMatchService>().Apply(match);

            Assert.Equal(destroyed, applied.DestroyedTiles.Count);
            Assert.Equal(thawed, applied.LevelDownTiles.Count);
            Assert.True(Game<IGridModel>().GetCell(1, 3).IsEmpty());
        }

        [Fact]
        public void ABombHasSomethingToHitOnlyInItsOwnRowOrColumn()
        {
            var grid = Game<IGridModel>();
            Assert.False(grid.HasFilledCell());
            Put(1, 3, TileVO.Normal(TileColor.Red, 4));

            Assert.True(grid.HasFilledCell());
            Assert.True(grid.HasFilledCellInRow(3));
            Assert.False(grid.HasFilledCellInRow(1));
            Assert.True(grid.HasFilledCellInColumn(1));
            Assert.False(grid.HasFilledCellInColumn(3));
        }
    }
}
