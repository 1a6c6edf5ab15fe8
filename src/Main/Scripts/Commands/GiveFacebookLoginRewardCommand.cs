/*
 * Grants diamonds once for a successful Facebook login, with the amount read from Firebase Remote
 * Config, and records the grant in persistence.
 */
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Main.Scripts.Models.VOs;
using Assets.Main.Scripts.Services;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Firebase.RemoteConfig;
using UnityEngine;

namespace Assets.Main.Scripts.Commands
{
    internal class GiveFacebookLoginRewardCommand : Command
    {
        [Inject] public bool Result { get; set; }

        [Inject] public IPersistenceService PersistenceService { get; set; }

        [Inject] public GiveDiamondsSignal GiveDiamonds { get; set; }

        [Inject] public FacebookRewardGivedSignal FacebookRewardGived { get; set; }

        public override void Execute()
        {
            var rewarded = PersistenceService.HasKey("FacebookReward");

            Debug.LogErrorFormat("Result: {0}, rewarded: {1}", Result, rewarded);

            // A failed login or an existing FacebookReward key skips the grant.
            // FacebookRewardGived is still dispatched, so listeners hear back on every path.
            if (!Result || rewarded)
            {
                FacebookRewardGived.Dispatch();
                return;
            }

            // The key is written before the diamonds are given, so any later run finds it and
            // gives nothing.
            PersistenceService.SetInt("FacebookReward", 1);

            FacebookRewardGived.Dispatch();

            GiveDiamonds.Dispatch(new GiveDiamondsVO
            {
                Diamonds =
                    FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Facebook.LoginReward).IntValue()
            });
        }
    }
}
