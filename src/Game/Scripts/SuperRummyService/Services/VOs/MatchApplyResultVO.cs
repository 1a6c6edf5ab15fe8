/*
 * Holds the result of applying a match: the MatchResultVO and three lists of grid cells, named
 * new, destroyed and level-down, each starting empty. ToString prints only the list counts and the
 * match.
 */
using System.Collections.Generic;
using Assets.Game.Scripts.SuperRummyService.VOs;


namespace Assets.Game.Scripts.SuperRummyService.Services.VOs {

    //------------------------------------------------------------------------

    public class MatchApplyResultVO {

        public MatchResultVO MatchResult;
        public List<GridCellVO> NewTiles = new List<GridCellVO> ();
        public List<GridCellVO> DestroyedTiles = new List<GridCellVO> ();
        public List<GridCellVO> LevelDownTiles = new List<GridCellVO>();

        //--------------------------------------------------------------------

        public override string ToString() {

            // A list set to null prints as a count of 0 instead of throwing.
            return string.Format(
              "[NewTiles: {0}, DestroyedTiles: {1}, LevelDownTiles: {2}, MatchResult: {3}]",
              NewTiles == null ? 0 : NewTiles.Count,
              DestroyedTiles == null ? 0 : DestroyedTiles.Count,
              LevelDownTiles == null ? 0 : LevelDownTiles.Count,
              MatchResult);

        }

    }

}
