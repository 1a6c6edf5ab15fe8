/*
 * Logs one "gameEnded" analytics event when run. It starts from the in-game stats model's
 * dictionary and adds the current in-game counters plus the application-wide totals. It then sends
 * the event in a single synchronous call. The command is not retained and keeps no state.
 */
using System.Collections.Generic;
using Assets.Core.AnalyticsService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Main.Scripts.Commands
{
    class SendGameStatsToAnalytics : Command
    {
        public SendGameStatsToAnalytics()
        {
        }

        [Inject]
        public IApplicationModel ApplicationModel { get; set; }

        [Inject]
        public IIngameStatsModel IngameStatsModel { get; set; }

        [Inject]
        public IIngameModel IngameModel { get; set; }

        [Inject]
        public IAnalyticsService AnalyticsService { get; set; }

        public override void Execute()
        {
            // Dictionary.Add throws ArgumentException on an existing key. If ToDictionary already
            // holds any key added below, Execute throws before anything is logged.
            Dictionary<string, object> data = IngameStatsModel.ToDictionary();
            data.Add("moves", IngameModel.MoveRightCount);
            data.Add("trashes", IngameModel.TrashRightCount);
            data.Add("score", IngameModel.Score);
            data.Add("level", IngameModel.Level);
            // Progress is taken from the in-game model's GetLevelProgress at the moment the event
            // is built.
            data.Add("progress", IngameModel.GetLevelProgress());
            data.Add("diamonds", ApplicationModel.Diamonds);
            data.Add("reachedMaxLevel", ApplicationModel.MaxLevel);
            data.Add("sessionIndex", ApplicationModel.SessionCount);
            data.Add("gameIndex", ApplicationModel.GameCount);
            AnalyticsService.Router.LogCustom("gameEnded", data);
        }
    }
}
