/*
 * Holds the inspector-assigned widgets of the game over screen: a label and value text pair for
 * the score, each end-of-game stat and the best score, the home and restart buttons inside one
 * container, and the share button with a logo. It has no logic of its own. GameOverViewMediator
 * fills the texts, fades the button container in, and swaps the container for ShareLogo only while
 * it captures a screenshot.
 */
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.Scripts.Views
{
    internal class GameOverView : View
    {
        [Space(10)]
        [Header("Score")]
        public TextMeshProUGUI ScoreLabelText;

        public TextMeshProUGUI ScoreText;

        [Space(10)]
        [Header("Stats")]
        public TextMeshProUGUI MatchStoneLabelText;

        public TextMeshProUGUI MatchStoneText;

        [Space(5)]
        public TextMeshProUGUI LuckyNumberLabelText;

        public TextMeshProUGUI LuckyNumberText;

        [Space(5)]
        public TextMeshProUGUI JokerStoneLabelText;

        public TextMeshProUGUI JokerStoneText;

        [Space(5)]
        public TextMeshProUGUI IceStoneLabelText;

        public TextMeshProUGUI IceStoneText;

        [Space(5)]
        public TextMeshProUGUI BestScoreLabelText;

        public TextMeshProUGUI BestScoreText;

        [Space(10)]
        [Header("Buttons")]
        public GameObject ButtonContainer;

        public Button HomeButton;
        public Button RestartButton;

        [Space(10)]
        [Header("Share")]
        public Button ShareButton;

        public TextMeshProUGUI ShareButtonText;
        public GameObject ShareLogo;
    }
}
