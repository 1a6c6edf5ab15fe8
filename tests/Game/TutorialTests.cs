using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.Views;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class TutorialTests : GameTest
    {
        [Fact]
        public void TheFirstGameIsTheScriptedTutorialStepByStep()
        {
            Boot(3f);
            PressPlay();
            Frames(1f);
            var tutorial = Get<ITutorialService>();
            var view = Object.FindObjectOfType<TutorialView>();
            var grid = Get<IGridModel>();
            Assert.True(view.Step11Container.activeSelf);

            // Y1 Y2 + Y3, then R2 with Y2 B2, then the grid's Y4 moved beside R4 B4 K4 for a joker.
            Drag(Hand("Y3"), Cell(2, 3).transform.position, 3f);
            Assert.True(view.Step12Container.activeSelf);
            Drag(Hand("R2"), Cell(4, 2).transform.position, 3f);
            Assert.True(view.Step13Container.activeSelf);
            Drag(Cell(0, 2).Tile, Cell(2, 0).transform.position, 3f);
            Assert.Equal(1, tutorial.Step);
            Assert.True(grid.GetCell(2, 0).Type.IsJoker());
            Assert.True(view.Step21Container.activeSelf);

            // The joker how-to shows; then the joker completes R1 R2 _ R4 R5.
            View<HowToView>().CloseButton.onClick.Invoke();
            Frames(0.5f);
            Drag(Cell(2, 0).Tile, Cell(2, 4).transform.position, 2f);

            Assert.False(tutorial.Active);
            Assert.False(Get<IPersistenceService>().GetBool("SuperTutorial.Active", true));
            Assert.True(grid.GetCell(0, 4).IsEmpty());
            Assert.Equal(5, Get<IIngameModel>().MoveRightCount);
            Assert.Equal(3, Get<ISuperRummyService>().NextTiles.Length);
            Assert.NotNull(Hand("B2"));
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void ATutorialResumedAtItsJokerStepHoldsPlayWhileTheCaptionComesIn()
        {
            Boot(3f);
            Get<IPersistenceService>().SetBool("SuperTutorial.Active", true);
            Get<IPersistenceService>().SetInt("SuperTutorial.Step", 1);
            View<MainView>().PlayButton.onClick.Invoke();
            Frames(1f);

            // The caption takes 1.6 s to come in; until then the joker at (2,0) cannot be picked up.
            var joker = Camera.main.WorldToScreenPoint(Cell(2, 0).Tile.transform.position);
            Input.SetMouse(joker, true);
            Frames(0.05f);
            Input.SetMouse(joker + new Vector3(0, 100, 0), true);
            Frames(0.05f);
            Assert.Equal(GameState.Idle, Get<IIngameModel>().State);
            LetGo(joker + new Vector3(0, 100, 0));

            // Once it is in and the joker how-to is closed, the joker completes R1 R2 _ R4 R5.
            Frames(1f);
            View<HowToView>().CloseButton.onClick.Invoke();
            Frames(0.5f);
            Drag(Cell(2, 0).Tile, Cell(2, 4).transform.position, 2f);
            Assert.False(Get<ITutorialService>().Active);
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void OnTurnTwoTheTrashLessonShowsUntilATileIsTrashed()
        {
            // The tutorial is done, its trash lesson not yet: it comes on turn 2.
            var saved = Board(". . K6");
            saved.IngameStatsModel.Turn = 1;
            Play(saved);
            var view = Object.FindObjectOfType<TutorialView>();

            Drag(Hand("K6"), Cell(2, 2).transform.position, 3f);
            Assert.Equal(2, Get<IIngameStatsModel>().Turn);
            Assert.True(view.Step31Container.activeSelf);
            // Turn 2 also brings its how-to (remote-config Popups.Turns).
            View<HowToView>().CloseButton.onClick.Invoke();
            Frames(0.5f);

            Drag(Tray()[0], View<IngameView>().TrashButton.transform.position, 2f);

            Assert.False(view.Step31Container.activeSelf);
            Assert.True(Get<IPersistenceService>().GetBool("SuperTutorial.Trash", false));
            Assert.Equal(4, Get<IIngameModel>().TrashRightCount);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
