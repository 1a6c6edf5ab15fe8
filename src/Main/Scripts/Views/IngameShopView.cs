/*
 * Holds the in-game shop's inspector references: two tab buttons with their labels and content
 * objects, active and inactive colours for tab backgrounds and text, and a close button.
 * StartWithTrashTab picks the opening tab, and OnDestroyed signals removal; the mediator uses
 * both.
 */
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Main.Scripts.Views
{
    internal class IngameShopView : View
    {
        [Header("Tab Buttons")]
        public Button TabTrashButton;
        public Button TabMoveButton;
        [Header("Tab Contents")]
        public GameObject TabTrash;
        public GameObject TabMove;
        [Header("Localizations")]
        public TextMeshProUGUI TabTrashButtonText;
        public TextMeshProUGUI TabMoveButtonText;

        [Header("Colors")]
        public Color TabActiveColor = Color.white;
        public Color TabTextActiveColor = Color.white;
        [Space(5)]
        public Color TabDeactiveColor = Color.white;
        public Color TabTextDeactiveColor = Color.white;

        public Signal OnDestroyed = new Signal();

        public Button CloseButton;

        [HideInInspector]
        public bool StartWithTrashTab = true;
    }
}
