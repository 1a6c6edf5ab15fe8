/*
 * Saved session counters plus two dictionaries, one keyed by int and one by BoosterType. Parent is
 * marked NonSerialized, and IsValid returns true for any content, including null dictionaries.
 */
using System;
using System.Collections.Generic;
using Assets.Game.Scripts.SuperRummyService.Enums;

namespace Assets.Game.Scripts.SuperRummyService.VOs.SaveGame
{
    [Serializable]
    public class IngameStatsModelSaveVO
    {
        [NonSerialized]
        public SaveGameVO Parent;

        public float TotalSessionDuration;
        public int Turn;
        public int DestroyedTileCount;
        public int LuckyNumberLevel;
        public int GeneratedJokerCount;
        public int UnfreezedTileCount;
        public int MoveRightUseCount;
        public int TrashRightUseCount;
        public IDictionary<int, int> MultipleDestroyCounts;
        public IDictionary<BoosterType, int> BoosterLevels;

        public IngameStatsModelSaveVO()
        {
        }

        public bool IsValid()
        {
            return true;
        }
    }
}
