/*
 * Inspector-assigned widgets of an alert dialog, an overlay button, a close button and the content
 * text, which its mediator wires up.
 */
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.Scripts.Views
{
    class AlertView : View
    {
        public Button OverlayButton;

        [Header("Header")]
        public Button            CloseButton;

        [Header("Content")]
        public TextMeshProUGUI ContentText;
    }
}
