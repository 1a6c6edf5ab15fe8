/*
 * Decides what follows a processed move, in priority order. A queued match cell wins: the newest
 * is taken off the queue, its match is found and applied, and nothing else runs. Otherwise an
 * active tutorial continues. Without a tutorial, an empty grid cell keeps the game going: if no
 * next tile remains, spent rights are topped up and new tiles start a new turn. A lucky number is
 * then chosen, the state returns to Idle and GameContinues fires. A full grid records session
 * time, sets the state to GameOver and fires GameOver.
 */
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine;

namespace Assets.Game.Scripts.SuperRummyService.Commands
{
    // ReSharper disable once ClassNeverInstantiated.Local
    internal class CheckGameFlowCommand : Command
    {
        [Inject]
        public ISuperRummyService SuperRummyService { get; set; }
        [Inject]
        public IMatchService MatchService { get; set; }
        [Inject]
        public IGridModel GridModel { get; set; }
        [Inject]
        public IIngameModel IngameModel { get; set; }
        [Inject]
        public IIngameStatsModel IngameStatsModel { get; set; }

        [Inject]
        public ITutorialService TutorialService { get; set; }
        
        [Inject]
        public GameOverSignal GameOver { get; set; }
        [Inject]
        public GameContinuesSignal GameContinues { get; set; }
        
        public override void Execute()
        {
            Debug.LogError("CheckGameFlowCommand");
            if (MatchService.Queue.Count > 0)
            {
                var cell = MatchService.Queue.Last.Value;
                MatchService.Queue.Remove(cell);
                var match = MatchService.Find(cell.Type, cell);
                MatchService.Apply(match);
                return;
            }
            
            if (TutorialService.Active)
            {
                TutorialService.Continue();
                return;
            }
            
            // Once the queue and tutorial are out of the way, HasEmptyCell alone decides between
            // continuing and game over.
            if (GridModel.HasEmptyCell())
            {
                //if no more tiles after next move
                if (!SuperRummyService.HasNextTile())
                {
                    // A right is restored only if it was used or its count is zero or below. For
                    // example, used with count 2 becomes unused with 3, while unused with 2 stays
                    // untouched.
                    if (IngameModel.MoveRightUsed || IngameModel.MoveRightCount <= 0)
                    {
                        IngameModel.MoveRightUsed = false;
                        IngameModel.MoveRightCount++;
                    }
                    if (IngameModel.TrashRightUsed ||  IngameModel.TrashRightCount <= 0)
                    {
                        IngameModel.TrashRightUsed = false;
                        IngameModel.TrashRightCount++;
                    }
                    SuperRummyService.GenerateNextTiles(false);
                    IngameStatsModel.Turn++;
                }
                
                SuperRummyService.SelectLuckyNumber();
                IngameModel.State = GameState.Idle;
                GameContinues.Dispatch();
            }
            else
            {
                IngameStatsModel.ApplySessionTime();
                IngameModel.State = GameState.GameOver;
                GameOver.Dispatch();
            }
        }
    }
}
