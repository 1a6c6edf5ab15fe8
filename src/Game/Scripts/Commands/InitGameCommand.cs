using System.Collections;
using Assets.Core.RoutineRunnerService.Interfaces;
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
        public IRoutineRunnerService RoutineRunnerService { get; set; }

        [Inject]
        public GameContextReadySignal GameContextReady { get; set; }

        public override void Execute()
        {
            Retain();
            RoutineRunnerService.StartCoroutine(Init());
        }

        /// <summary>
        /// The context starts while the game is instantiated, before its views register. Waiting one
        /// frame lets them register first, so the game view has built the grid the tutorial lays its
        /// boards on, and the tray and tutorial views hear the loaded hand, the tutorial's tiles and
        /// its first step. The in-game UI is made on GameContextReady, after the load; its screen registers
        /// in the next frame, and the tutorial starts after that, so the screen hears the start too.
        /// </summary>
        private IEnumerator Init()
        {
            yield return null;

            SaveGameService.Load();
            GameContextReady.Dispatch();
            yield return null;

            if (TutorialService.Active)
            {
                TutorialService.Start();
            }

            Release();
        }
    }
}
