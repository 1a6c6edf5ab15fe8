using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Game.Scripts.Commands
{
    // ReSharper disable once ClassNeverInstantiated.Local
    internal class RunGameFlowCommand : Command
    {
        [Inject]
        public ISuperRummyService SuperRummyService { get; set; }
        [Inject]
        public IIngameModel IngameModel { get; set; }

        [Inject]
        public CheckGameFlowSignal CheckGameFlow { get; set; }

        /// <summary>
        /// Runs after the grid has shown a match and its score: pays a lucky number placed exactly
        /// (or picks a new one once it was used), then the flow check takes the next queued match,
        /// tutorial step, hand or game over.
        /// </summary>
        public override void Execute()
        {
            if (IngameModel.State == GameState.GameOver) return;

            SuperRummyService.CheckLuckyNumberPlacing();
            CheckGameFlow.Dispatch();
        }
    }
}
