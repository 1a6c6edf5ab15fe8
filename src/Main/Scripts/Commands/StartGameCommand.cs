/*
 * Opens the in-game view through the view manager. The command never retains, so it finishes
 * within Execute.
 */
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Main.Scripts.Commands
{
	class StartGameCommand : Command
    {
        public StartGameCommand()
        {

        }

        [Inject]
        public Core.ViewManagerService.Services.Interfaces.IViewManagerService ViewManagerService { get; set; }

        public override void Execute()
        {
            ViewManagerService.Create<IngameView>();
        }
    }
}
