using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.Scripts.Views
{
    /// <summary>
    /// The pause popup; Container is the transform scaled for the open and close animation.
    /// </summary>
    internal class PauseView : View
    {
        public RectTransform Container;
        public TextMeshProUGUI TitleText;

        [Header("Buttons")]
        public Button ContinueButton;
        public TextMeshProUGUI ContinueText;
        public Button RestartButton;
        public TextMeshProUGUI RestartText;
        public Button HomeButton;
        public TextMeshProUGUI HomeText;
        public Button InfoButton;
    }
}
