/*
 * Inspector-assigned widgets of the diamonds popup: overlay and close buttons, texts, watch-video
 * and more-diamonds buttons, and a timer container that GoShopViewMediator shows while the
 * rewarded video is not ready.
 */
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.Scripts.Views
{
    internal class GoShopView : View
    {
        public Button OverlayButton;
        public Button CloseButton;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI WatchVideoText;
        public TextMeshProUGUI WatchVideoRewardText;
        public TextMeshProUGUI MoreDiamondsText;
        public TextMeshProUGUI DescriptionText;
        public Button WatchVideoButton;
        public Button MoreDiamondsButton;

        [Header("Timer")]
        public GameObject TimerContainer;

        public TextMeshProUGUI TimerText;
    }
}
