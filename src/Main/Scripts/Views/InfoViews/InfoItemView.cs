/*
 * Holds one info row's button and texts, plus inspector settings: a tile count, whether the match
 * is ordered, and which HowToType animation the row uses.
 */
using Assets.Main.Scripts.Enums;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.Scripts.Views.InfoViews
{
    public class InfoItemView : View
    {
        public Button Button;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI ScoreText;
        public TextMeshProUGUI Multiplier;
        public TextMeshProUGUI Diamonds;
        [Header("Config")]
        public int Count = 0;
        public bool Ordered = false;
        public HowToType Animation;
    }
}
