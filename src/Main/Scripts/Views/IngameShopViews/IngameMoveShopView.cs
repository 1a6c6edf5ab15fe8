/*
 * Holds the inspector references for the move shop tab: an animation prefab and, for each offer,
 * its button and label. The +100 and infinite offers also have price and tag texts, and +5 has a
 * price text. The +2 offer has no price text, only a button image with separate active and
 * inactive colours.
 */
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Assets.Main.Scripts.Views.IngameShopViews
{
    internal class IngameMoveShopView : View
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

        public Color Button2ActiveColor = Color.white;
        public Color Button2DeactiveColor = Color.white;
    }
}
