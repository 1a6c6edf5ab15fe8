/*
 * Holds references for the daily bonus panel: three reward items (left, right and a main one),
 * each with day and reward texts. It also holds particles, a bottom check mark with two star image
 * arrays, a close button, a title and a destroyed signal.
 */
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.Scripts.Views
{
    class DailyBonusView : View
    {
        public TextMeshProUGUI TitleText;
        public Button CloseButton;

        [Header("Item Left")]
        public RectTransform ItemLeft;
        public TextMeshProUGUI ItemLeftDayText;
        public TextMeshProUGUI ItemLeftRewardText;

        [Header("Item Right")]
        public RectTransform ItemRight;
        public TextMeshProUGUI ItemRightDayText;
        public TextMeshProUGUI ItemRightRewardText;

        [Header("Item")]
        public RectTransform Item;
        public TextMeshProUGUI ItemDayText;
        public TextMeshProUGUI ItemRewardText;

        public ParticleSystem Particles;

        [Header("Bottom")]
        public RectTransform CheckMark;
        public Image[] StarsFirst;
        public Image[] StarsLast;

        public Assets.StrangeIoC.scripts.strange.extensions.signal.impl.Signal OnDestroyed = new Assets.StrangeIoC.scripts.strange.extensions.signal.impl.Signal();
    }
}
