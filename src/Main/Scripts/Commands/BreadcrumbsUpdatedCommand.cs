/*
 * Logs a content-view analytics event for whatever screen is now on top of the breadcrumb stack,
 * falling back to the main view when the stack is empty.
 */
using System;
using Assets.Core.AnalyticsService.Services.Interfaces;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Main.Scripts.Commands
{
    internal class BreadcrumbsUpdatedCommand : Command
    {
        [Inject] public int Count { get; set; }

        [Inject] public IAnalyticsService AnalyticsService { get; set; }

        [Inject] public IBreadcrumbsService BreadcrumbsService { get; set; }

        #region implemented abstract members of Command

        public override void Execute()
        {
            Type type = BreadcrumbsService.GetLast() == null
                ? typeof(MainView)
                : BreadcrumbsService.GetLast().GetType();

            string name = type.Name;
            // Only MainView and IngameView count as full views; every other type is reported as a
            // popup.
            string screenType = type == typeof(MainView) || type == typeof(IngameView) ? "View" : "Popup";
            string screenClass = type.FullName;

            // HowToView entries carry their own type in the name, e.g. HowToView.X for a view
            // whose Type is X.
            if (type == typeof(HowToView))
            {
                HowToView view = (HowToView) BreadcrumbsService.GetLast();
                name += $".{view.Type}";
            }

            AnalyticsService.Router.LogContentView(name, screenType, screenClass);
        }

        #endregion
    }
}
