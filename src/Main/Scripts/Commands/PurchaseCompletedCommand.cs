/*
 * Maps a completed product's id to its grant. Diamond packs dispatch GiveDiamondsSignal with a
 * fixed amount; NoAds sets the model flag, then blocks and hides the banner; trash and move packs
 * add to the model's counts. A null product or definition, or an id that matches no case, grants
 * nothing.
 */
using Assets.Core.AdService.Enums;
using Assets.Core.AdService.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Models.VOs;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine.Purchasing;

namespace Assets.Main.Scripts.Commands
{
    /// <summary>
    /// Grants a validated purchase. The shops only animate the amounts; this adds them.
    /// </summary>
    internal class PurchaseCompletedCommand : Command
    {
        /// <summary>
        /// An infinite pack adds this many; counts over 999 show as infinite.
        /// </summary>
        private const int Infinite = 9999999;

        [Inject] public Product Product { get; set; }

        [Inject] public IApplicationModel ApplicationModel { get; set; }

        [Inject] public IAdService AdService { get; set; }

        [Inject] public GiveDiamondsSignal GiveDiamonds { get; set; }

        public override void Execute()
        {
            if (Product == null || Product.definition == null) return;

            switch (Product.definition.id)
            {
                case IAPConstants.Diamonds1K:
                    // The value object sets only Diamonds, so From keeps its default rather than a
                    // screen position.
                    GiveDiamonds.Dispatch(new GiveDiamondsVO {Diamonds = 1000});
                    break;
                case IAPConstants.Diamonds8K:
                    GiveDiamonds.Dispatch(new GiveDiamondsVO {Diamonds = 8000});
                    break;
                case IAPConstants.Diamonds35K:
                    GiveDiamonds.Dispatch(new GiveDiamondsVO {Diamonds = 35000});
                    break;
                case IAPConstants.Diamonds10M:
                    GiveDiamonds.Dispatch(new GiveDiamondsVO {Diamonds = 10000000});
                    break;
                case IAPConstants.NoAds:
                    ApplicationModel.NoAds = true;
                    // Both calls act on AdType.Banner only; no other ad type is changed here.
                    AdService.SetBlocked(AdType.Banner, true);
                    AdService.Hide(AdType.Banner);
                    break;
                case IAPConstants.Trashes100:
                    ApplicationModel.Trashes += 100;
                    break;
                case IAPConstants.TrashesInfinite:
                    // Adds to the current count instead of replacing it: with 5 trashes left, the
                    // pack leaves 10000004.
                    ApplicationModel.Trashes += Infinite;
                    break;
                case IAPConstants.Moves100:
                    ApplicationModel.Moves += 100;
                    break;
                case IAPConstants.MovesInfinite:
                    ApplicationModel.Moves += Infinite;
                    break;
            }
        }
    }
}
