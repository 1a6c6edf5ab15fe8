/*
 * Holds the UI references for the challenge panel. It has a top and a bottom row, each with
 * picture, order, name, score, first letters, background and flap, plus a close button, colors, a
 * destroyed signal and the two leaderboard entries it shows.
 */
using Assets.Main.Scripts.Services.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.Scripts.Views
{
    class ChallengeView : View
    {
        [HideInInspector]
        public LeaderboardEntryVO Winner;
        [HideInInspector]
        public LeaderboardEntryVO Loser;

        public Button CloseButton;

        [Header("Top")]
        public RectTransform TopContainer;
        public RawImage TopProfilePicture;
        public TextMeshProUGUI TopOrderText;
        public TextMeshProUGUI TopNameText;
        public TextMeshProUGUI TopScoreText;
        public TextMeshProUGUI TopFirstLettersText;
        public Image TopBackground;
        public Image TopFlap;

        [Header("Bottom")]
        public RectTransform BottomContainer;
        public RawImage BottomProfilePicture;
        public TextMeshProUGUI BottomOrderText;
        public TextMeshProUGUI BottomNameText;
        public TextMeshProUGUI BottomScoreText;
        public TextMeshProUGUI BottomFirstLettersText;
        public Image BottomBackground;
        public Image BottomFlap;

        public Signal OnDestroyed = new Signal();

        [Header("Colors")]
        public Color MineColor = Color.white;
        public Color OtherColor = Color.white;

        /// <summary>
        /// Stores both entries and returns the view so the call can be chained. The mediator reads
        /// Winner and Loser in OnRegister and fills no row texts when either one is null.
        /// </summary>
        public ChallengeView Set(LeaderboardEntryVO winner, LeaderboardEntryVO loser)
        {
            Winner = winner;
            Loser = loser;
            return this;
        }
    }
}
