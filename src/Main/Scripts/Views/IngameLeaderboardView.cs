/*
 * Configures the in-game leaderboard popup: the entries to show, whether and in which direction to
 * animate, row colours for the player's own entry versus others, the overlay button that closes
 * it, and the container and prefab used to create rows. The mediator dispatches OnDestroyed when
 * the view is removed.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Assets.Main.Scripts.Services.VOs;
using DG.Tweening;
using Assets.LevelDesign.Scripts;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.RestService.Scripts.Services.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;

namespace Assets.Main.Scripts.Views
{
    internal class IngameLeaderboardView : View
    {
        [HideInInspector]
        public LeaderboardEntryVO[] List;
        [HideInInspector]
        public bool Animated = true;
        [HideInInspector]
        public bool GoingUp = true;
        [Header("Mine Colors")]
        public Color MineColor = Color.white;
        public Color MineArrowColor = Color.white;
        [Header("Others Colors")]
        public Color OthersColor = Color.white;
        public Color OthersArrowColor = Color.white;
        public Button OverlayButton;

        public RectTransform ItemContainer;
        public GameObject ItemPrefab;

        public Signal OnDestroyed = new Signal();
    }
}
