/*
 * Holds the inspector references for one leaderboard row: background and flap images coloured by
 * owner, dash and up/down arrow indicators, and text fields for initials, rank, name and score,
 * which the leaderboard mediator fills in.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Assets.Main.Scripts.Services.VOs;
using DG.Tweening;
using Assets.LevelDesign.Scripts;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.RestService.Scripts.Services.VOs;

namespace Assets.Main.Scripts.Views
{
    internal class IngameLeaderboardItemView : MonoBehaviour
    {
        public Image Background;
        public Image Flap;
        [Space(20f)]
        public Image Dash;
        public Image UpArrow;
        public Image DownArrow;
        [Space(20f)]
        public TextMeshProUGUI FirstLettersText;
        public TextMeshProUGUI OrderText;
        public TextMeshProUGUI NameText;
        public TextMeshProUGUI ScoreText;
    }
}
