/*
 * Follows a checkpoint from earning to use. Level five shows the in-game checkpoint window and
 * stores 5 as the last checkpoint, and a restart from the pause starts at level 1 and offers the
 * checkpoint. Accepting moves the game to level 5 with a score one above what level 4 needs.
 */
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class CheckpointTests : IngameTest
    {
        [Fact]
        public void LevelFiveEarnsACheckpointThatTheNextGameStartsFrom()
        {
            // The player stays on the menu past the ad service's five-minute reload pause, so a video is loaded in game.
            Play(prefs => Wait(300f));
            GiftLevel(5);
            Frames(4.5f);
            var earned = View<CheckpointIngameView>();
            Assert.Equal("LVL 5", earned.LevelText.text);
            Assert.Equal(5, Get<ICheckpointModel>().Last);
            Frames(3f);
            Assert.Null(View<CheckpointIngameView>());

            View<IngameView>().PauseButton.onClick.Invoke();
            Frames(0.6f);
            View<PauseView>().RestartButton.onClick.Invoke();
            Frames(2f);
            var model = Get<IIngameModel>();
            Assert.Equal(1, model.Level);
            var offer = View<CheckpointView>();
            Assert.Equal("DO YOU WANT TO START FROM LEVEL <color=#E63C6C><b><size=70>5</size></b></color>?", offer.DescriptionText.text);

            offer.YesButton.onClick.Invoke();
            Frames(1f);
            Assert.Null(View<CheckpointView>());
            Assert.Equal(5, model.Level);
            // Starting from level 5 sets the score to GetLevelScore(4) + 1, just past the
            // threshold of the level below.
            Assert.Equal(model.GetLevelScore(4) + 1, model.Score);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
