using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.Views;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Views;
using Tests.Game;
using UnityEngine;

namespace Tests.Main
{
    /// <summary>A game started with the main menu's Play button by a returning player who has done the tutorial.</summary>
    public abstract class IngameTest : GameTest
    {
        internal IngameView Play(Action<IPersistenceService> returning = null)
        {
            Play(null, returning, true);
            return View<IngameView>();
        }

        /// <summary>Lets minutes of game time pass in half-second frames.</summary>
        protected static void Wait(float seconds)
        {
            Host.Program.Run(seconds, 0.5f);
        }

        /// <summary>The server gives the score that reaches the level, as the cloud profile's in-game gift.</summary>
        protected void GiftLevel(int level)
        {
            GiftScore(Get<IIngameModel>().GetLevelScore(level - 1) + 1);
        }

        /// <summary>The server gives the in-game score through the player's member record, the cloud profile's gift.</summary>
        protected void GiftScore(int score, float after = 0.1f)
        {
            Get<IFirebaseService>().UserDatabase.UpdateChildrenAsync(new Dictionary<string, object> { { "ingamescore", score } });
            Frames(after);
        }

        /// <summary>Presses on the first tile of the tray, moves the finger up and lets go; tells whether a drag began.</summary>
        protected bool Press()
        {
            var finger = Hold();
            var dragging = Get<IIngameModel>().State == GameState.Dragging;
            LetGo(finger);
            return dragging;
        }

        /// <summary>Presses on the first tile of the tray and moves the finger up, keeping it down; gives where it is.</summary>
        protected static Vector3 Hold()
        {
            var tray = UnityEngine.Object.FindObjectOfType<TileContainerView>().transform;
            var tile = UnityEngine.Object.FindObjectsOfType<TileView>().First(t => t.transform.parent == tray);
            var start = Camera.main.WorldToScreenPoint(tile.transform.position);
            Input.SetMouse(start, true);
            Frames(0.05f);
            Input.SetMouse(start + new Vector3(0, 100, 0), true);
            Frames(0.05f);
            return start + new Vector3(0, 100, 0);
        }

        protected static void LetGo(Vector3 finger)
        {
            Input.SetMouse(finger, false);
            Frames(0.5f);
        }
    }
}
