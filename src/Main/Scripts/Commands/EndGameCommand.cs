/*
 * Ends a round by destroying only the in-game view; unlike DestroyGameCommand, it leaves the game
 * object in ApplicationModel in place.
 */
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Main.Scripts.Commands
{
    internal class EndGameCommand : Command
    {
        [Inject] public IViewManagerService ViewManagerService { get; set; }

        #region implemented abstract members of Command

        public override void Execute()
        {
            ViewManagerService.Destroy<IngameView>();
        }

        #endregion
    }
}
