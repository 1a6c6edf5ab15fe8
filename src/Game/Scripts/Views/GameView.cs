/*
 * Exposes, for the Inspector, the tile prefab, a grid size defaulting to GridPositionVO.One times
 * 5, and three booster preview objects grouped under one header.
 */
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Game.Scripts.Views {
    class GameView : View {
        public GameObject TilePrefab;
        public GridPositionVO GridSize = GridPositionVO.One * 5;


        [Header("Booster Previews")]
        public GameObject HorizontalBombPreview;
        public GameObject VerticalBombPreview;
        public GameObject TntPreview;
    }
}
