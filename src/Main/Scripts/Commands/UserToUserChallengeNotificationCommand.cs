/*
 * Sends a push notification telling another player that this player passed their score. The
 * remote-config flag gates the whole command. It finds the other player's member record by
 * Facebook id, reads the OneSignal player id from it, and posts a localized OneSignal notification
 * that carries both players' entry data. The command is retained across the asynchronous database
 * query, and every exit of OnFound calls Release.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Firebase.Database;
using Firebase.RemoteConfig;
using UnityEngine;

namespace Assets.Main.Scripts.Commands
{
    public class UserToUserChallengeNotificationCommand : Command
    {
        public UserToUserChallengeNotificationCommand()
        {
        }

        [Inject]
        public ChallengeEntryVO Entry { get; set; }

        [Inject]
        public IFirebaseService FirebaseService { get; set; }

        public override void Execute()
        {
            // Returns before Retain, so this early exit needs no Release.
            if (!FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Challenge.Notifications).BooleanValue)
            {
                return;
            }

            Retain();

            // The query returns members whose Facebook field equals the other player's id, limited
            // to the first match.
            FirebaseService.DatabaseRoot.Child(FirebaseConstants.RealtimeDatabase.Members.Root)
                .OrderByChild(FirebaseConstants.RealtimeDatabase.Members.Facebook)
                .EqualTo(Entry.Other.Id)
                .LimitToFirst(1)
                .GetValueAsync().ContinueWith(OnFound);
        }

        private void OnFound(Task<DataSnapshot> task)
        {
            // Result is read only after the fault and cancel checks, because reading Result on a
            // faulted task throws.
            if (task.IsCanceled || task.IsFaulted || !task.Result.Exists)
            {
                Debug.Log("Can't find the user");
                Release();
                return;
            }

            string playerId = string.Empty;
            // LimitToFirst(1) yields at most one child. A record without a OneSignal field leaves
            // playerId empty.
            foreach (DataSnapshot user in task.Result.Children)
            {
                object playerIdValue = user.Child(FirebaseConstants.RealtimeDatabase.Members.OneSignal).Value;
                playerId = playerIdValue != null ? playerIdValue.ToString() : string.Empty;
            }

            if (string.IsNullOrEmpty(playerId))
            {
                Debug.Log("Can't find the user in snapshot");
                Release();
                return;
            }

            Dictionary<string, object> notification = new Dictionary<string, object>();
            // The shared collapse id makes a newer challenge notification replace an earlier one
            // on the recipient's device.
            notification.Add("collapse_id", "challenge");
            notification.Add("contents", new Dictionary<string, string>()
            {
                {"en", "I passed your score!"},
                {"tr", "Seni sıralamada geçtim!"}
            });
            notification.Add("headings", new Dictionary<string, string>()
            {
                {"en", Entry.Me.Name}
            });
            notification.Add("include_player_ids", new List<string> { playerId });
            // Keys with the "other_" prefix carry the sender's entry (Me), and unprefixed keys
            // carry the recipient's entry (Other).
            notification.Add("data", new Dictionary<string, object>()
            {
                {"type", "challenge"},
                {"other_name", Entry.Me.Name},
                {"other_order", Entry.Me.Order},
                {"other_score", Entry.Me.Score},
                {"other_firstletters", Entry.Me.FirstLetters},
                {"other_photo", Entry.Me.PhotoUrl},
                {"name", Entry.Other.Name},
                {"order", Entry.Other.Order},
                {"score", Entry.Other.Score},
                {"firstletters", Entry.Other.FirstLetters},
                {"photo", Entry.Other.PhotoUrl}
            });

            OneSignal.PostNotification(notification);
            Release();
        }
    }
}
