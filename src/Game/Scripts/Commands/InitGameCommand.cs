using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Game.Scripts.Commands
{
    // ReSharper disable once ClassNeverInstantiated.Local
    internal class InitGameCommand : Command
    {
        [Inject]
        public ISaveGameService SaveGameService { get; set; }
        [Inject]
        public ITutorialService TutorialService { get; set; }
        [Inject]
        public IGridModel GridModel { get; set; }

        [Inject]
        public GameContextReadySignal GameContextReady { get; set; }

        /// <summary>
        /// Runs once when the game context starts, before its views register, so they find a loaded
        /// game or a started tutorial in the models. The tutorial lays its boards out on the grid,
        /// so the grid is built first at GameView's default size of 5 by 5.
        /// </summary>
        public override void Execute()
        {
            SaveGameService.Load();

            if (TutorialService.Active)
            {
                GridModel.Generate(5, 5);
                TutorialService.Start();
            }

            GameContextReady.Dispatch();
        }
    }
}
