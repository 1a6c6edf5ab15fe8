/*
 * Plays a reward animation toward a diamonds counter and adds the diamonds to the application
 * model when the animation finishes. When no target is given, the counter of the view most
 * recently on the breadcrumb trail is chosen. The command is not retained, so it ends before the
 * animation does.
 */
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Models.VOs;
using Assets.Main.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine;

namespace Assets.Main.Scripts.Commands
{
    internal class GiveDiamondsCommand : Command
    {
        [Inject] public GiveDiamondsVO VO { get; set; }

        [Inject] public IViewManagerService ViewManagerService { get; set; }

        [Inject] public IBreadcrumbsService BreadcrumbsService { get; set; }

        [Inject] public IApplicationModel ApplicationModel { get; set; }

        public override void Execute()
        {
            // Zero or negative amounts do nothing.
            if (VO.Diamonds <= 0) return;

            // Rounding up treats a target whose coordinates both lie in (-1, 0] as unset. For
            // example, x = -0.4 rounds to 0, while x = 0.2 rounds to 1.
            if (Mathf.CeilToInt(VO.Target.x) == 0 && Mathf.CeilToInt(VO.Target.y) == 0)
            {
                VO.Target = Vector2.zero;

                var main = ViewManagerService.GetOnly<MainView>();
                var ingame = ViewManagerService.GetOnly<IngameView>();
                var last = BreadcrumbsService.GetLast();

                // The view on top of the breadcrumbs wins. Otherwise the in-game view is tried
                // before the main view, and with neither open the target stays at zero.
                if (ingame != null && last == ingame) VO.Target = ingame.DiamondsText.transform.position;
                else if (main != null && last == main) VO.Target = main.DiamondsText.transform.position;
                else if (ingame != null) VO.Target = ingame.DiamondsText.transform.position;
                else if (main != null) VO.Target = main.DiamondsText.transform.position;
            }

            Debug.LogWarning("Give Diamonds: " + VO.Diamonds);

            ViewManagerService.Create<RewardView>().Run(VO.From, VO.Target, VO.Diamonds).Then(() =>
            {
                // Diamonds are credited only once the animation completes.
                ApplicationModel.Diamonds += VO.Diamonds;
            });
        }
    }
}
