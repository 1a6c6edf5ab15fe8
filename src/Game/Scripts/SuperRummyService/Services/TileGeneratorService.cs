/*
 * Produces tiles for the queue: regular tiles are drawn from the tile bucket model and given a
 * random visual type from which their level is derived, while jokers are built directly. The
 * visual type depends on the current level, through per-level ice and concrete percentages in the
 * application model and minimum levels read from Firebase Remote Config.
 */
using System.Linq;
using System.Collections.Generic;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine;
using Assets.Main.Scripts.Models.Interfaces;
using Random = UnityEngine.Random;
using Assets.Main.Scripts.Services;
using static Assets.Main.Scripts.FirebaseConstants;
using Firebase.RemoteConfig;

namespace Assets.Game.Scripts.SuperRummyService.Services
{
    public class TileGeneratorService : ITileGeneratorService
    {
        [Inject]
        public IIngameModel IngameModel { get; set; }
        [Inject]
        public ITileBucketModel TileBucketModel { get; set; }
        [Inject]
        public IApplicationModel ApplicationModel { get; set; }

        public TileVO Generate()
        {
            // A null from the bucket is returned as it is, with no visual type applied.
            TileVO res = TileBucketModel.UseRandomTile();
            if (res != null)
            {
                res.VisualType = CalculateVisualType();
                res.Level = TileVisualTypeLevels.ToLevel(res.VisualType);
            }
            return res;
        }

        public TileVO[] Generate(int count)
        {
            var res = TileBucketModel.UseRandomTiles(count);
            // Expects UseRandomTiles to return at least count entries; null entries are passed
            // back unchanged.
            for (int i = 0; i < count; i++)
            {
                if (res[i] != null)
                {
                    res[i].VisualType = CalculateVisualType();
                    res[i].Level = TileVisualTypeLevels.ToLevel(res[i].VisualType);
                }
            }
            return res;
        }

        public TileVO GenerateJoker()
        {
            // The int overload of Range excludes its upper bound, so the colour value is 1 to 4.
            return new TileVO()
            {
                Type = TileType.Joker,
                Color = (TileColor)Random.Range(1, 5)
            };
        }

        public TileVO GenerateJoker(TileColor color)
        {
            return new TileVO()
            {
                Type = TileType.Joker,
                Color = color
            };
        }

        private TileVisualType CalculateVisualType()
        {
            // None stays a candidate, so a tile that qualifies for ice or concrete can still come
            // out plain; with both qualifying, each of the three has a one-in-three chance.
            List<TileVisualType> list = new List<TileVisualType> {
                TileVisualType.None
            };
            if (CalculateIceStatus())
                list.Add(TileVisualType.Ice);
            if (CalculateConcreteStatus())
                list.Add(TileVisualType.Concrete);

            if (list.Count <= 1)
                return TileVisualType.None;
            return list[Random.Range(0, list.Count)];
        }

        private bool CalculateIceStatus()
        {          
            int minLevel = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(RemoteConfig.Ice.Minimum));
            int currentPercentage = 0;
            // Takes the first entry, in enumeration order, whose key is at or above the level and
            // whose value is positive; with entries 5:10 then 10:20 at level 7, the first is
            // skipped and 20 is used. No such entry gives 0, which means no ice.
            foreach (var pair in ApplicationModel.IceTilePercentages) {
                if (IngameModel.Level <= pair.Key)
                    currentPercentage = pair.Value;
                if (currentPercentage > 0)
                    break;
            }

            // Random.Range(0, 100) returns 0 to 99, so a 30% setting hits 30 times out of 100.
            return IngameModel.Level >= minLevel && currentPercentage > 0 && Random.Range(0, 100) < currentPercentage;
        }

        private bool CalculateConcreteStatus()
        {
            int minLevel = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(RemoteConfig.Concrete.Minimum));
            int currentPercentage = 0;
            // Same threshold lookup as the ice check, using the concrete percentages and the
            // concrete minimum level.
            foreach (var pair in ApplicationModel.ConcreteTilePercentages) {
                if (IngameModel.Level <= pair.Key)
                    currentPercentage = pair.Value;
                if (currentPercentage > 0)
                    break;
            }

            return IngameModel.Level >= minLevel && currentPercentage > 0 && Random.Range(0, 100) < currentPercentage;
        }
    }
}
