/*
 * Boots the app on fresh device data and checks the main menu: the camera size, level 1, the
 * model's diamond count on the menu and one counted session. A relaunch keeps the device data, so
 * the session count reaches 2.
 */
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class StartTests : ProgramTest
    {
        [Fact]
        public void BootShowsTheMainMenuWithLevelAndDiamonds()
        {
            Boot(3f);

            Assert.Equal(5.25f, Camera.main.orthographicSize);
            var menu = View<MainView>();
            Assert.NotNull(menu);
            Assert.Equal("1", menu.LevelText.text);
            Assert.Equal(Get<IApplicationModel>().Diamonds.ToString(), menu.DiamondsText.text);
            Assert.Equal(1, Get<IApplicationModel>().SessionCount);
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void ARelaunchCarriesOnFromTheDeviceDataTheLastRunLeft()
        {
            Boot(3f);

            Relaunch(3f);

            Assert.Equal(2, Get<IApplicationModel>().SessionCount);
        }
    }
}
