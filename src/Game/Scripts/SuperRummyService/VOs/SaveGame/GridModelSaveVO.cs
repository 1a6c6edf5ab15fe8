/*
 * Saved grid size and cell list. IsValid accepts any size of at least one on each axis and does
 * not inspect Grid. Parent is marked NonSerialized, so it is left out of saved data.
 */
using System;
using System.Collections.Generic;
using Assets.Game.Scripts.SuperRummyService.Models;

namespace Assets.Game.Scripts.SuperRummyService.VOs.SaveGame
{
    [Serializable]
    public class GridModelSaveVO
    {
        [NonSerialized]
        public SaveGameVO Parent;

        public GridPositionVO Size;
        public List<GridCellVO> Grid;

        public GridModelSaveVO()
        {
        }

        public bool IsValid()
        {
            return this.Size != null && this.Size.X > 0 && this.Size.Y > 0;
        }
    }
}
