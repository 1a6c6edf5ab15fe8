/*
 * Top-level save record that groups four section objects. Each section's NonSerialized Parent
 * field can point back here but is not stored.
 */
using System;

namespace Assets.Game.Scripts.SuperRummyService.VOs.SaveGame
{
    [Serializable]
    public class SaveGameVO
    {
        public SuperRummyServiceSaveVO SuperRummyService;
        public IngameModelSaveVO IngameModel;
        public IngameStatsModelSaveVO IngameStatsModel;
        public GridModelSaveVO GridModel;

        public SaveGameVO()
        {
        }
    }
}
