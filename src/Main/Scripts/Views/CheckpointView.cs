/*
 * Holds references for the checkpoint offer dialog (title, description, yes and no buttons) and
 * the ad type the mediator tries to show.
 */
using Assets.Core.AdService.Enums;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.Scripts.Views
{
    class CheckpointView : View
    {
        /// <summary>
        /// The preferred ad type, which the mediator replaces when that type is not ready.
        /// </summary>
        [HideInInspector]
        public AdType AdType;

        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI DescriptionText;

        public Button CloseButton;
        public TextMeshProUGUI CloseButtonText;

        public Button YesButton;
        public TextMeshProUGUI YesButtonText;

        [HideInInspector]
        public Assets.StrangeIoC.scripts.strange.extensions.signal.impl.Signal OnDestroyed = new Assets.StrangeIoC.scripts.strange.extensions.signal.impl.Signal();
    }
}
