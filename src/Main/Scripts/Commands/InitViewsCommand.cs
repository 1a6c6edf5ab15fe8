using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.context.api;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine;

namespace Assets.Main.Scripts.Commands
{
    /// <summary>
    /// Puts the views under the canvas of the context view, loads their prefabs from the Views
    /// folder of Resources, and shows the main menu.
    /// </summary>
    internal class InitViewsCommand : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)] public GameObject ContextView { get; set; }

        [Inject] public IViewManagerService ViewManagerService { get; set; }

        public override void Execute()
        {
            ViewManagerService.SetRoot(ContextView.GetComponentInChildren<Canvas>());
            ViewManagerService.BasePath = "Views/";

            ViewManagerService.Get<MainView>(true);
        }
    }
}
