/*
 * Holds the booster type and the visuals set in the Inspector that the mediator toggles: an active
 * and an inactive icon, and a price label with one color per state.
 */
using Assets.Game.Scripts.SuperRummyService.Enums;
using TMPro;
using UnityEngine;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;

namespace Assets.Main.Scripts.Views
{
    public class BoosterView : View
    {
        public BoosterType Type;
        
        [Header("Booster Icon")]
        public GameObject IconActive;
        public GameObject IconDeactive;

        [Header("Price Text")]
        public TextMeshProUGUI PriceText;
        public Color PriceActiveColor = Color.white;
        public Color PriceDeactiveColor = Color.white;
    }
}
