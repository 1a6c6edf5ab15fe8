using System;
using System.Collections.Generic;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Views;
using Tests.Game;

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
    }
}
