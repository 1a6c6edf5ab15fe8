/*
 * Holds the prefab that TileContainerViewMediator instantiates for each tile in the tray.
 */
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Game.Scripts.Views
{
    internal class TileContainerView : View
    {
        public GameObject TilePrefab;
    }
}
