/*
 * Holds the info panel's UI references: a container that the mediator scales in and out, a close
 * button, title and score-description texts, and an OnDestroyed signal hidden from the inspector.
 */
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.Scripts.Views
{
    internal class InfoView : View
    {
        [HideInInspector]
        public Signal OnDestroyed = new Signal();
        public RectTransform Container = null;
        public Button CloseButton = null;
        public TextMeshProUGUI TitleText = null;
        public TextMeshProUGUI ScoreDescriptionText = null;
    }
}
