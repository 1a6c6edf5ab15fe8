/*
 * Writes a completed purchase to the user's IAP node in the Firebase Realtime Database, keyed by
 * its transaction id. The command returns silently when offline, when there is no user database
 * reference, or when the product or its transaction id is missing. The write is started and not
 * awaited, and its outcome is discarded.
 */
using System;
using System.Collections.Generic;
using Assets.Core.IAPService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Firebase.Database;
using UnityEngine.Purchasing;
using Debug = UnityEngine.Debug;

namespace Assets.Main.Scripts.Commands
{
    class SendPurchaseToFirebaseCommand : Command
    {
        public SendPurchaseToFirebaseCommand()
        {
        }

        [Inject]
        public Product Product { get; set; }

        [Inject]
        public IApplicationModel ApplicationModel { get; set; }

        [Inject]
        public IIAPService IAPService { get; set; }

        [Inject]
        public IFirebaseService FirebaseService { get; set; }

        public override void Execute()
        {
            if (!ApplicationModel.HasInternet || FirebaseService.UserDatabase == null || Product == null ||
                string.IsNullOrEmpty(Product.transactionID))
            {
                return;
            }
            
            // Seconds since the Unix epoch in UTC. The cast to int drops the fractional part.
            int utcNowSeconds = (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
            // The price is built by concatenating "0" in front of localizedPrice and parsing the
            // resulting string with the current culture. For example, 4.99 becomes "04.99" and
            // then 4.99f.
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                {FirebaseConstants.RealtimeDatabase.Members.IAP.ProductId, Product.definition.id},
                {FirebaseConstants.RealtimeDatabase.Members.IAP.Price, Convert.ToSingle("0" + Product.metadata.localizedPrice)},
                {FirebaseConstants.RealtimeDatabase.Members.IAP.Currency, Product.metadata.isoCurrencyCode},
                {FirebaseConstants.RealtimeDatabase.Members.IAP.TransactionId, Product.transactionID},
                {FirebaseConstants.RealtimeDatabase.Members.IAP.Game, ApplicationModel.GameCount},
                {FirebaseConstants.RealtimeDatabase.Members.IAP.Day, ApplicationModel.Day},
                {FirebaseConstants.RealtimeDatabase.Members.IAP.Timestamp, utcNowSeconds},
            };
            DatabaseReference firebaseIap = FirebaseService.UserDatabase.Child(FirebaseConstants.RealtimeDatabase.Members.IAP.Root);
            // UpdateChildrenAsync merges these fields into the child named by transactionID.
            // Sending the same purchase again overwrites that node instead of adding a new one.
            firebaseIap.Child(Product.transactionID).UpdateChildrenAsync(data).ContinueWith(_ => { });
        }
    }
}
