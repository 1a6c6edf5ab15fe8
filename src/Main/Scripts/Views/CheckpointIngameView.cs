/*
 * Holds references for the in-game checkpoint banner: title, level text, close button, the
 * container the mediator animates, particles and a destroyed signal.
 */
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.Scripts.Views
{
    class CheckpointIngameView : View
    {
        public TextMeshProUGUI TitleText;
        public Button CloseButton;
        public TextMeshProUGUI LevelText;
        public RectTransform Container;
        public ParticleSystem Particles;

        [HideInInspector]
        public Assets.StrangeIoC.scripts.strange.extensions.signal.impl.Signal OnDestroyed = new Assets.StrangeIoC.scripts.strange.extensions.signal.impl.Signal();

        /// <summary>
        /// The level shown as "LVL {0}". It is read when the mediator registers and on each
        /// language change, and defaults to 8.
        /// </summary>
        [HideInInspector]
        public int Level = 8;
    }
}
