using Assets.Core.PersistenceService.Services.Interfaces;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class HintTests : GameTest
    {
        [Fact]
        public void DraggingATileHintsTheCellsWhereItWouldMatch()
        {
            Play(Board("Y5 R9 B7",
                ". . . . .",
                ". . . . .",
                ". Y3 Y4 . ."));
            var tile = Tray()[0];

            Hold();
            // The hint colour fades in over 0.2 s.
            Frames(0.5f);

            var hinted = Cell(3, 2);
            Assert.Equal(hinted.BackgroundHintedColor, hinted.Background.color);
            Assert.Equal(Cell(0, 0).BackgroundDefaultColor, Cell(0, 0).Background.color);

            Drag(tile, hinted.transform.position);
            Assert.Equal(hinted.BackgroundDefaultColor, hinted.Background.color);
            // The used three-in-a-row hint is counted; its counter holds such hints back from the second use on.
            Assert.Equal(1, Get<IPersistenceService>().GetInt("Hint3X", 0));
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
