/*
 * Saved upcoming tiles and lucky-number cell. IsValid needs a non-empty tile array, a cell and a
 * positive NextTileCount, which defaults to 3. It does not compare the array length with that
 * count.
 */
using System;

namespace Assets.Game.Scripts.SuperRummyService.VOs.SaveGame
{
    [Serializable]
    public class SuperRummyServiceSaveVO
    {
        [NonSerialized]
        public SaveGameVO Parent;

        public TileVO[] NextTiles;
        public GridCellVO LuckyNumberCell;
        public int NextTileCount = 3;

        public SuperRummyServiceSaveVO()
        {
        }

        public bool IsValid()
        {
            return NextTiles != null && LuckyNumberCell != null && NextTileCount > 0 && NextTiles.Length > 0;
        }
    }
}
