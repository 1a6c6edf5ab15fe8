/*
 * Tests the move and trash shops in game and how counts are read. From level ten, the move button
 * opens the shop, where five moves cost 250 diamonds and two trashes come from a video. Below
 * level ten, the button opens the moves how-to instead, and windows queued meanwhile show after
 * it. Negative stored diamonds and trashes, and a negative configured starting stock of moves, all
 * read as none.
 */
using System.Linq;
using Assets.Core.PersistenceService.Services;
using Assets.Main.Scripts;
using Assets.Main.Scripts.Enums;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Views;
using Assets.Main.Scripts.Views.IngameShopViews;
using Firebase.RemoteConfig;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class IngameShopTests : IngameTest
    {
        [Fact]
        public void FromLevelTenTheMoveButtonSellsMovesForDiamondsAndTheTrashTabGivesTwoForAVideo()
        {
            // A thousand diamonds are stored before play, so the 250 for five moves are covered.
            new PlayerPrefsService().SetInt("Diamonds", 1000);
            var ingame = Play();
            GiftLevel(10);
            var app = Get<IApplicationModel>();
            var diamonds = app.Diamonds;

            ingame.MoveButton.onClick.Invoke();
            Frames(0.2f);
            var shop = View<IngameShopView>();
            var moves = Object.FindObjectOfType<IngameMoveShopView>();
            Assert.True(shop.TabMove.activeSelf);
            Assert.Equal("+5", moves.Label5.text);
            Assert.False(Press());

            moves.Button5.onClick.Invoke();
            Frames(2f);
            Assert.Equal(diamonds - 250, app.Diamonds);
            // Five bought moves on the five held make 10, and the counter on the move button
            // follows.
            Assert.Equal(10, app.Moves);
            Assert.Equal("10", ingame.MoveRightCountText.text);

            shop.TabTrashButton.onClick.Invoke();
            Frames(0.2f);
            var trashes = Object.FindObjectOfType<IngameTrashShopView>();
            Assert.True(trashes.Button2.interactable);
            trashes.Button2.onClick.Invoke();
            Frames(2f);
            // Two trashes for the video on the five held give 7.
            Assert.Equal(7, app.Trashes);
            Assert.Equal("7", ingame.TrashRightCountText.text);

            shop.CloseButton.onClick.Invoke();
            Frames(0.2f);
            Assert.Null(View<IngameShopView>());
            Assert.True(Press());
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void CountsBelowZeroStoredOrConfiguredReadAsNone()
        {
            var ingame = Play(prefs =>
            {
                prefs.SetInt("Diamonds", -5);
                prefs.SetInt("Trashes", -1);
                // A fetched starting stock of moves below zero, the other settings as they are.
                var config = FirebaseRemoteConfig.GetKeysByPrefix("").ToDictionary(k => k, k => (object)FirebaseRemoteConfig.GetValue(k).StringValue);
                config[FirebaseConstants.RemoteConfig.Ingame.StartingMoves] = "-1";
                FirebaseRemoteConfig.SetDefaults(config);
            });

            Assert.Equal("0", ingame.DiamondsText.text);
            // An empty count text stands for none, while the diamond text shows 0.
            Assert.Equal("", ingame.TrashRightCountText.text);
            Assert.Equal("", ingame.MoveRightCountText.text);
            // The negative stored trashes were written back as 0; the default of 5 would show only
            // if the key were absent.
            Assert.Equal(0, new PlayerPrefsService().GetInt("Trashes", 5));
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void BelowLevelTenTheMoveButtonExplainsMovesAndTheWindowsQueuedMeanwhileFollow()
        {
            var ingame = Play();

            ingame.MoveButton.onClick.Invoke();
            Frames(0.2f);
            var howTo = View<HowToView>();
            Assert.Equal(HowToType.Move, howTo.Type);
            Assert.Null(View<IngameShopView>());

            // The level-up windows wait for the how-to, then come in turn: the badge first.
            GiftLevel(5);
            // Closing the how-to releases the queue: the level 5 badge comes up first, with the
            // checkpoint window still waiting behind it.
            howTo.CloseButton.onClick.Invoke();
            Frames(0.5f);
            Assert.Equal("5", View<BadgeView>().LevelText.text);
            Assert.Null(View<CheckpointIngameView>());
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
