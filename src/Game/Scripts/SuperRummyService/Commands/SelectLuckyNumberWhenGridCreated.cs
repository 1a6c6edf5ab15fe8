/*
 * Command that asks the rummy service to select a lucky number; it does nothing beyond that single
 * call.
 */
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Game.Scripts.SuperRummyService.Commands
{
    // ReSharper disable once ClassNeverInstantiated.Local
    internal class SelectLuckyNumberWhenGridCreated : Command
    {
        [Inject]
        public ISuperRummyService SuperRummyService { get; set; }
        
        public override void Execute()
        {
            SuperRummyService.SelectLuckyNumber();
        }
    }
}
