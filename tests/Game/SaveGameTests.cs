/*
 * Round-trips a game through ISaveGameService. PlayARound sets the board, hand, score, lucky level
 * and stats, then saves; Start begins the next launch, and Load must bring every piece back. The
 * failing cases each change one thing: a stored string that does not parse, a restart signal
 * before the last Save, or an active tutorial. Each of these must leave Load returning false,
 * LoadedGame false and the grid empty.
 */
using System.Linq;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Main.Scripts.Signals;
using Xunit;

namespace Tests.Game
{
    public class SaveGameTests : GameRulesTest
    {
        // A round under way: two tiles on the board, one tile of the hand played, level 3, lucky level 2.
        private void PlayARound()
        {
            Put(0, 0, TileVO.Normal(TileColor.Red, 4));
            Put(2, 3, TileVO.Ice(TileColor.Blue, 7));
            var hand = Game<ISuperRummyService>().GenerateNextTiles();
            // Playing hand[1] onto the grid leaves a null in that slot, which the load must keep.
            Game<ISuperRummyService>().UseNextTile(TileDropTarget.Grid, hand[1]);
            Game<IIngameModel>().Score = 151;
            Game<IIngameModel>().LuckyNumberLevel = 2;
            Game<IIngameStatsModel>().DestroyedTileCount = 9;
            // Save runs last, so the score, lucky level and destroyed count set above are in the
            // stored data.
            Game<ISaveGameService>().Save();
        }

        [Fact]
        public void ASavedRoundComesBackOnTheNextLaunch()
        {
            PlayARound();
            // The hand is compared as strings with null slots kept as null, so the hole at index 1
            // is compared too.
            var hand = Game<ISuperRummyService>().NextTiles.Select(t => t == null ? null : t.ToString(true)).ToArray();
            var lucky = Game<ISuperRummyService>().LuckyNumberCell;
            // The lucky cell's position and number are captured as plain values to compare after
            // the relaunch.
            var luckyAt = lucky.Position.ToString();
            var luckyNumber = lucky.LuckyNumber;

            Start();

            Assert.True(Game<ISaveGameService>().Load());
            var grid = Game<IGridModel>();
            Assert.True(Game<IIngameModel>().LoadedGame);
            Assert.Equal(TileVO.Normal(TileColor.Red, 4), grid.GetCell(0, 0).Type);
            // The ice tile comes back with both its level of 1 and its ice look.
            Assert.Equal(1, grid.GetCell(2, 3).Type.Level);
            Assert.Equal(TileVisualType.Ice, grid.GetCell(2, 3).Type.VisualType);
            Assert.Equal(2, grid.GetTiles().Length);
            Assert.Equal(hand, Game<ISuperRummyService>().NextTiles.Select(t => t == null ? null : t.ToString(true)));
            Assert.Null(Game<ISuperRummyService>().NextTiles[1]);
            Assert.Equal(luckyAt, Game<ISuperRummyService>().LuckyNumberCell.Position.ToString());
            Assert.Equal(luckyNumber, Game<ISuperRummyService>().LuckyNumberCell.LuckyNumber);
            // Same checks identity: the restored lucky cell must be the grid's own cell at that
            // position, not a separate object.
            Assert.Same(grid.GetCell(Game<ISuperRummyService>().LuckyNumberCell.Position), Game<ISuperRummyService>().LuckyNumberCell);
            Assert.Equal(151, Game<IIngameModel>().Score);
            // Level is never set directly; 3 follows from the restored score of 151, past the 150
            // that starts level 3.
            Assert.Equal(3, Game<IIngameModel>().Level);
            Assert.Equal(2, Game<IIngameModel>().LuckyNumberLevel);
            Assert.Equal(9, Game<IIngameStatsModel>().DestroyedTileCount);
        }

        // After the next launch nothing of the played round is loaded.
        private void AssertNoRoundIsRestored()
        {
            Assert.False(Game<ISaveGameService>().Load());
            Assert.False(Game<IIngameModel>().LoadedGame);
            Assert.Empty(Game<IGridModel>().GetTiles());
        }

        [Fact]
        public void NoRoundIsRestoredWhenTheSaveIsCorrupt()
        {
            PlayARound();

            Start();
            // A save that does not parse is no save.
            Get<IPersistenceService>().SetString("SaveGame", "{\"GridModel\":");

            AssertNoRoundIsRestored();
        }

        [Fact]
        public void NoRoundIsRestoredWhenTheGameWasRestarted()
        {
            PlayARound();
            // A restart drops the save and saves no more.
            Get<RestartGameSignal>().Dispatch(false);
            // This Save comes after the restart, so the old round must not be written back.
            Game<ISaveGameService>().Save();

            Start();

            AssertNoRoundIsRestored();
        }

        [Fact]
        public void NoRoundIsRestoredWhenThePlayerIsInTheTutorial()
        {
            PlayARound();

            Start();
            // A player in the tutorial gets no save.
            ((TutorialService)Game<ITutorialService>()).Active = true;

            AssertNoRoundIsRestored();
        }
    }
}
