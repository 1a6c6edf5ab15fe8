/*
 * Inspector-assigned parts of the how-to popup: a HowToType value, a close button, title and info
 * texts, an animation container, and one GameObject per tutorial animation. The match animations
 * are numbered 2 to 9, with Ordered and Colored variants for 3, 4 and 5. OnDestroyed is created
 * along with the instance, so it is never null and listeners can attach as soon as the view
 * exists.
 */
using Assets.Main.Scripts.Enums;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.Scripts.Views
{
    internal class HowToView : View
    {
        public HowToType Type;

        public Button CloseButton;

        [Header("Dynamics")]
        public TextMeshProUGUI TitleText;

        public TextMeshProUGUI InfoText;
        public RectTransform AnimationContainer;

        [Header("Animations")]
        public GameObject AnimJoker;

        public GameObject AnimMove;
        public GameObject Boosters;
        public GameObject GreenTile;
        public GameObject Concrete;

        [Header("Match Animations")]
        public GameObject AnimMatch2;

        public GameObject AnimMatch3Ordered;
        public GameObject AnimMatch3Colored;

        public GameObject AnimMatch4Ordered;
        public GameObject AnimMatch4Colored;

        public GameObject AnimMatch5Ordered;
        public GameObject AnimMatch5Colored;

        public GameObject AnimMatch6;
        public GameObject AnimMatch7;
        public GameObject AnimMatch8;
        public GameObject AnimMatch9;
        public GameObject AnimLastNumbers;

        public global::Assets.StrangeIoC.scripts.strange.extensions.signal.impl.Signal OnDestroyed =
            new global::Assets.StrangeIoC.scripts.strange.extensions.signal.impl.Signal();
    }
}
