/*
 * Holds the shop screen's UI references for its mediator: title and label texts, a close button,
 * one price text and one buy button per offer, and the restore-purchases button with its label.
 * OnDestroyed is a parameterless signal that the mediator dispatches when it is removed.
 */
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.Scripts.Views
{
    internal class IAPView : View
    {
        public Signal OnDestroyed = new Signal();
        public TextMeshProUGUI TitleText = null;
        public Button CloseButton = null;
        public TextMeshProUGUI PopularText = null;
        public TextMeshProUGUI BestValueText = null;

        /// <summary>
        /// Each price text pairs with the buy button of the same suffix below.
        /// </summary>
        [Header("Price Texts")]
        public TextMeshProUGUI PriceText35K = null;
        public TextMeshProUGUI PriceText10M = null;
        public TextMeshProUGUI PriceText1K = null;
        public TextMeshProUGUI PriceText8K = null;
        public TextMeshProUGUI PriceTextNoAds = null;
        public TextMeshProUGUI RestorePurchasesButtonText = null;

        [Header("Buy Buttons")]
        public Button BuyButton35K = null;
        public Button BuyButton10M = null;
        public Button BuyButton1K = null;
        public Button BuyButton8K = null;
        public Button BuyButtonNoAds = null;
        public Button RestorePurchasesButton = null;
    }
}
