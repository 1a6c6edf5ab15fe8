/*
 * Command that saves the game through the injected save service, except when the in-game state is
 * GameOver.
 */
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Game.Scripts.SuperRummyService.Commands
{
    // ReSharper disable once ClassNeverInstantiated.Local
    internal class SaveGameCommand : Command
    {
        [Inject]
        public IIngameModel IngameModel { get; set; }

        [Inject]
        public ISaveGameService SaveGameService { get; set; }
        
        public override void Execute()
        {
            // Any other state, Idle included, triggers a save.
            if (IngameModel.State != GameState.GameOver)
            {
                SaveGameService.Save();
            }
        }
    }
}
