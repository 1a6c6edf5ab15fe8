/*
 * Tears down the game. The in-game view is destroyed first, then the game object held in
 * ApplicationModel, and GameDestroyedSignal is dispatched either way.
 */
#region using

using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Signals;
using Assets.Main.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine;

#endregion

namespace Assets.Main.Scripts.Commands
{
    internal class DestroyGameCommand : Command
    {
        [Inject] public IApplicationModel ApplicationModel { get; set; }

        [Inject] public IViewManagerService ViewManagerService { get; set; }

        [Inject] public GameDestroyedSignal GameDestroyed { get; set; }

        #region implemented abstract members of Command

        public override void Execute()
        {
            ViewManagerService.Destroy<IngameView>();

            if (ApplicationModel.GameInstance == null)
            {
                GameDestroyed.Dispatch();
                return;
            }

            // DestroyImmediate removes the object right away, so listeners of the signal below no
            // longer find it in the scene. The model reference is then cleared so
            // CreateGameCommand builds a new one.
            Object.DestroyImmediate(ApplicationModel.GameInstance);

            ApplicationModel.GameInstance = null;
            GameDestroyed.Dispatch();
        }

        #endregion
    }
}
