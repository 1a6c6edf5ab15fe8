/*
 * Holds the inspector references for the in-game trash shop panel, grouped by offer (+100,
 * infinite, +5, +2). IngameTrashShopViewMediator fills the labels and handles the buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using TMPro;

namespace Assets.Main.Scripts.Views.IngameShopViews
{
    class IngameTrashShopView : View
    {
        public GameObject AnimationPrefab;

        [Header("+100")]
        public Button Button100;
        public TextMeshProUGUI Label100;
        public TextMeshProUGUI Price100;
        public TextMeshProUGUI Tag100;

        [Header("Infinite")]
        public Button ButtonInfinite;
        public TextMeshProUGUI LabelInfinite;
        public TextMeshProUGUI PriceInfinite;
        public TextMeshProUGUI TagInfinite;

        [Header("+5")]
        public Button Button5;
        public TextMeshProUGUI Label5;
        public TextMeshProUGUI Price5;

        [Header("+2")]
        public Button Button2;
        public TextMeshProUGUI Label2;
        public Image ButtonImage2;
        /// <summary>
        /// Both colors default to white, so the ad button looks the same ready or not unless the
        /// inspector sets them.
        /// </summary>
        public Color Button2ActiveColor = Color.white;
        public Color Button2DeactiveColor = Color.white;
    }
}
