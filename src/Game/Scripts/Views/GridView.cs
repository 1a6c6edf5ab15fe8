/*
 * Holds the inspector-assigned prefabs and layout settings for the game grid. These cover the cell
 * and tile prefabs, booster particle effects, and score popups split into default, multiplier,
 * colour and booster variants. The class itself has no behaviour; these public fields are
 * serialized by Unity and set on the scene or prefab.
 */
namespace Assets.Game.Scripts.Views
{
    using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
    using Assets.Game.Scripts.SuperRummyService.Enums;
    using SuperRummyService.Interfaces;
    using SuperRummyService.IoC.Factories.Interfaces;
    using StrangeIoC.scripts.strange.extensions.mediation.impl;
    using UnityEngine;

    /// <summary>
    /// Defines the <see cref="GridView" />.
    /// </summary>
    internal class GridView : View
    {
        #region Inspector variables
        /// <summary>
        /// Header attributes only group the fields in the Unity inspector and have no effect at
        /// runtime.
        /// </summary>
        [Header("Prefabs")]
        public GameObject GridTilePrefab;
        public GameObject TilePrefab;

        [Header("Booster Particle Prefabs")]
        public GameObject TntParticlePrefab;
        public GameObject TntCloudParticlePrefab;
        public GameObject BombParticlePrefab;

        [Header("Score Prefabs")]
        public GameObject ScoreDefaultPrefab;

        public GameObject ScoreMultiplierPrefab;

        [Header("Score Color Prefabs")]
        public GameObject ScoreYellowPrefab;

        public GameObject ScoreRedPrefab;
        public GameObject ScoreBluePrefab;
        public GameObject ScoreBlackPrefab;

        [Header("Score Booster Prefabs")]
        public GameObject ScoreJokerPrefab;

        public GameObject ScoreBombPrefab;
        public GameObject ScoreTntPrefab;

        [Header("Configuration")]
        public Vector2 StartingPosition = new Vector2(-1.7f, 2.7f);

        /// <summary>
        /// Tile spaces on the grid
        /// </summary>
        public Vector2 Spacing = new Vector2(.85f, 1.05f);

        /// <summary>
        /// Tile spaces on the tile
        /// </summary>
        public Vector2 TileSpacingAdd = new Vector2(0f, -0.1f);

        #endregion
    }
}
