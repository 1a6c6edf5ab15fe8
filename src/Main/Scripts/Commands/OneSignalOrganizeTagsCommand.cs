/*
 * On each run, builds a fresh string-to-string dictionary from the application model and hands it
 * to OneSignalService.SendTags in one call.
 */
using System.Collections.Generic;
using Assets.Core.OneSignalService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Members = Assets.Main.Scripts.FirebaseConstants.RealtimeDatabase.Members;

namespace Assets.Main.Scripts.Commands
{
    /// <summary>
    /// Sends the player's tags, named as in the member record. Bound to several signals, so it
    /// takes no payload and reads the model.
    /// </summary>
    internal class OneSignalOrganizeTagsCommand : Command
    {
        [Inject] public IOneSignalService OneSignalService { get; set; }

        [Inject] public IApplicationModel ApplicationModel { get; set; }

        public override void Execute()
        {
            // Every value is converted to text because the dictionary is typed string to string;
            // NoAds becomes "1" or "0" rather than the bool's own "True" or "False".
            var tags = new Dictionary<string, string>
            {
                {Members.Diamonds, ApplicationModel.Diamonds.ToString()},
                {Members.HighScore, ApplicationModel.HighScore.ToString()},
                {Members.TotalScore, ApplicationModel.TotalScore.ToString()},
                {Members.MaxLevel, ApplicationModel.MaxLevel.ToString()},
                {Members.GameCount, ApplicationModel.GameCount.ToString()},
                {Members.Day, ApplicationModel.Day.ToString()},
                {Members.NoAds, ApplicationModel.NoAds ? "1" : "0"},
            };

            // The advertising id tag is added only when the model holds a non-empty id, so a null
            // or empty id sends no tag at all rather than an empty value.
            if (!string.IsNullOrEmpty(ApplicationModel.AdvertisingId))
                tags.Add(Members.AdvertisingId, ApplicationModel.AdvertisingId);

            OneSignalService.SendTags(tags);
        }
    }
}
