/*
 * Walks through the in-game info window. It lists eleven items with scores, and the four-in-order
 * item opens its how-to text. Closing the how-to and then the window lets presses reach the board
 * again.
 */
using System.Linq;
using Assets.Main.Scripts.Enums;
using Assets.Main.Scripts.Views;
using Assets.Main.Scripts.Views.InfoViews;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class InfoTests : IngameTest
    {
        [Fact]
        public void InfoButtonShowsTheRulesAnItemOpensItsHowToAndClosingResumes()
        {
            Play().InfoButton.onClick.Invoke();
            Frames(0.6f);
            var info = View<InfoView>();
            Assert.Equal("How To Play", info.TitleText.text);
            Assert.Equal(11, info.Container.childCount);
            Assert.NotEmpty(info.Container.GetChild(3).GetComponent<InfoItemView>().ScoreText.text);
            // The item is found by its animation type rather than its position, and Single
            // requires exactly one match.
            var item = Object.FindObjectsOfType<InfoItemView>().Single(i => i.Animation == HowToType.Match4Ordered);
            Assert.Equal("4 tiles in order", item.TitleText.text);

            item.Button.onClick.Invoke();
            Frames(0.2f);
            var howTo = View<HowToView>();
            Assert.Equal("You can match 4 tiles in order.", howTo.InfoText.text);
            howTo.CloseButton.onClick.Invoke();
            Frames(0.2f);
            Assert.Null(View<HowToView>());

            info.CloseButton.onClick.Invoke();
            Frames(0.5f);
            Assert.Null(View<InfoView>());
            // A press that succeeds shows the game took input again once the window closed.
            Assert.True(Press());
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
