/*
 * Picks random normal tiles for spawning, allowing a colour and number combination only while
 * fewer than two equal tiles of it are already on the grid. Green joins the colour choices once
 * the current level reaches a threshold read from remote config, and the number range grows with
 * the level. UseRandomTiles also counts its own earlier picks against that limit, so one batch
 * cannot push a combination past it.
 */
using System.Collections.Generic;
using Assets.Main.Scripts;
using Assets.Main.Scripts.Services;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Firebase.RemoteConfig;
using Random = UnityEngine.Random;

namespace Assets.Game.Scripts.SuperRummyService.Models
{
    public class TileBucketModel : ITileBucketModel
    {
        [Inject]
        public IIngameModel IngameModel { get; set; }

        [Inject]
        public IGridModel GridModel { get; set; }
        
        public TileVO UseRandomTile()
        {
            TileVO tile = null;
            List<TileVO> tiles = new List<TileVO>(GridModel.GetTiles());
            // Up to 100 random draws are tried; if every draw already has two or more equal tiles
            // on the grid, tile stays null and null is returned.
            for (int i = 0; i < 100; i++)
            {
                TileVO tempTile = TileVO.Normal(GetRandomColor(), GetRandomTileNumber());
                List<TileVO> tilesFound = tiles.FindAll(tempTile.Equals);
                if (tilesFound.Count < 2)
                {
                    tile = tempTile;
                    break;
                }
            }
            return tile;
        }
        
        public TileVO[] UseRandomTiles(int count = 3)
        {
            TileVO[] tiles = new TileVO[count];
            List<TileVO> gridTiles = new List<TileVO>(GridModel.GetTiles());
            for (int j = 0; j < count; j++)
            {
                TileVO tile = null;
                for (int i = 0; i < 100; i++)
                {
                    TileVO tempTile = TileVO.Normal(GetRandomColor(), GetRandomTileNumber());
                    List<TileVO> tilesFound = gridTiles.FindAll(tempTile.Equals);
                    if (tilesFound.Count < 2)
                    {
                        tile = tempTile;
                        break;
                    }
                }
                // A slot stays null when all 100 draws failed, so callers can receive null entries
                // in the array.
                tiles[j] = tile;

                // Adding the pick to the local copy lets later picks in this batch see it, without
                // changing the grid itself.
                if (tile != null)
                    gridTiles.Add(tile);
            }
            return tiles;
        }

        private TileColor GetRandomColor()
        {
            // Level from which green may be drawn, read from remote config on every call.
            int level = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.NewTileLevels.Green, null));
            List<TileColor> colors = new List<TileColor>()
            {
                TileColor.Black,
                TileColor.Red,
                TileColor.Yellow,
                TileColor.Blue
            };

            if (IngameModel.Level >= level)
                colors.Add(TileColor.Green);

            return colors[Random.Range(0, colors.Count)];
        }

        private int GetRandomTileNumber()
        {
            int level = IngameModel.Level;
            // Levels below 5 are raised to 4; the integer Random.Range excludes its max, so level
            // 3 yields numbers 1 to 4 and level 7 yields 1 to 7.
            if (level < 5)
            {
                level = 4;
            }
            return Random.Range(1, level + 1);
        }
    }
}
