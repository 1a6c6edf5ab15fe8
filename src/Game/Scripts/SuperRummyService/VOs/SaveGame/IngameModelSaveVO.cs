/*
 * Saved score and level values. A new instance starts at Level 4, and IsValid accepts any content.
 */
using System;

namespace Assets.Game.Scripts.SuperRummyService.VOs.SaveGame
{
    [Serializable]
    public class IngameModelSaveVO
    {
        [NonSerialized]
        public SaveGameVO Parent;

        public int Score;
        public int LuckyNumberLevel;
        public int Level = 4;

        public IngameModelSaveVO()
        {
        }

        public bool IsValid()
        {
            return true;
        }
    }
}
