/*
 * Saved tile list with a NonSerialized back-reference. IsValid rejects a null or empty Bucket, so
 * a save holding zero tiles counts as invalid.
 */
using System;
using System.Collections.Generic;

namespace Assets.Game.Scripts.SuperRummyService.VOs.SaveGame
{
    [Serializable]
    public class TileBucketModelSaveVO
    {
        [NonSerialized]
        public SaveGameVO Parent;

        public List<TileVO> Bucket;

        public TileBucketModelSaveVO()
        {
        }

        public bool IsValid()
        {
            return this.Bucket != null && this.Bucket.Count > 0;
        }
    }
}
