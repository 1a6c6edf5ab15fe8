/*
 * Inspector-wired parts of a badge popup: texts, color areas, and the transforms and images that
 * get animated. It also holds a level value and a destroy signal that are set from code.
 */
namespace Assets.Main.Scripts.Views
{
    using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
    using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

    using TMPro;

    using UnityEngine;
    using UnityEngine.UI;

    class BadgeView : View
    {
        /// <summary>
        /// Hidden from the inspector, so it is meant to be assigned from code.
        /// </summary>
        [HideInInspector]
        public int Level;

        public GameObject Container;
        public Button     OverlayButton;

        [Header("Texts")]
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI LevelText;
        public TextMeshProUGUI AmountText;

        [Header("Color Areas")]
        public Image[] ColorAreas;

        [Header("Animated Objects")]
        public RectTransform TitleContainer;
        public RectTransform Center;
        public Image         Shadow;
        public RectTransform LeftBox;
        public RectTransform RightBox;
        public RectTransform LevelContainer;
        public RectTransform[] Stars;
        public RectTransform DiamondContainer;

        [HideInInspector]
        public Signal OnDestroyed = new Signal();
    }
}
