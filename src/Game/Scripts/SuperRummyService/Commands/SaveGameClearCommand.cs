/*
 * Command that clears the stored save game by delegating to the injected ISaveGameService; it
 * keeps no state of its own.
 */
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Game.Scripts.SuperRummyService.Commands
{
    // ReSharper disable once ClassNeverInstantiated.Local
    internal class SaveGameClearCommand : Command
    {
        [Inject]
        public ISaveGameService SaveGameService { get; set; }
        
        public override void Execute()
        {
            SaveGameService.Clear();
        }
    }
}
