/*
 * Holds the UI references for a screen that compares two leaderboard entries, one a winner panel
 * and one a loser panel, with a title, a description, a close button and a play-now button. Three
 * public fields are hidden from the Inspector for code to fill in, and a parameterless signal lets
 * others react when the view is destroyed.
 */
using DG.Tweening;
using Firebase;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using Assets.Core.AnalyticsService.Services.Interfaces;
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Services.VOs;
using Assets.Core.AdService.Interfaces;
using Assets.Core.AdService.Enums;
using Assets.Core.AdService;
using Assets.Main.Scripts.Signals;

namespace Assets.Main.Scripts.Views
{
    class ChallengeLoseView : View
    {
        #region Properties

        /// <summary>
        /// Hidden from the Inspector but public, so these three fields are set from code, not in
        /// the editor.
        /// </summary>
        [HideInInspector]
        public LeaderboardType Type;

        [HideInInspector]
        public LeaderboardOrderChangeVO Vo;
        
        [HideInInspector]
        public Dictionary<string, object> NotificationData;

        public Button CloseButton;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI DescriptionText;

        [Header("Play Now Button")]
        public Button PlayNowButton;
        public TextMeshProUGUI PlayNowButtonText;

        /// <summary>
        /// Both panels carry the same score, initials, picture, order and arrow elements; only the
        /// loser panel also has a name label.
        /// </summary>
        [Header("Winner")]
        public RectTransform WinnerContainer;
        public TextMeshProUGUI WinnerScoreText;
        public TextMeshProUGUI WinnerFirstLettersText;
        public RawImage WinnerPicture;
        public TextMeshProUGUI WinnerOrderText;
        public RectTransform WinnerArrow;

        [Header("Loser")]
        public RectTransform LoserContainer;
        public TextMeshProUGUI LoserNameText;
        public TextMeshProUGUI LoserScoreText;
        public TextMeshProUGUI LoserFirstLettersText;
        public RawImage LoserPicture;
        public TextMeshProUGUI LoserOrderText;
        public RectTransform LoserArrow;

        #region Signals

        /// <summary>
        /// Created when the field is initialized, so listeners can subscribe before anything
        /// dispatches it; it carries no arguments.
        /// </summary>
        public Assets.StrangeIoC.scripts.strange.extensions.signal.impl.Signal OnDestroyed = new Assets.StrangeIoC.scripts.strange.extensions.signal.impl.Signal();

        #endregion

        #endregion
    }
}
