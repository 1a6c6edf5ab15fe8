/*
 * Checks that the main menu's diamond text counts up gradually. Half a second after the total
 * jumps from 200 to 500, it shows a value strictly between them, and after 1.1 seconds it reads
 * 500.
 */
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class DiamondCounterTests : ProgramTest
    {
        [Fact]
        public void TheMainMenuCountsUpToTheNewDiamondTotalInASecond()
        {
            Boot(2f);
            var text = View<MainView>().DiamondsText;
            Assert.Equal("200", text.text);

            Act(() => Get<IApplicationModel>().Diamonds = 500);
            Frames(0.5f);
            var shown = int.Parse(text.text);
            Assert.InRange(shown, 201, 499);

            Frames(0.6f);
            Assert.Equal("500", text.text);
        }
    }
}
