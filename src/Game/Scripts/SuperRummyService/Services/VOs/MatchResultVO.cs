/*
 * Holds one match result: the matched cells, an origin cell, two numbers kept in a GridPositionVO,
 * a tile, a joker color and several flags. ToString logs the match count and a subset of these
 * fields.
 */
namespace Assets.Game.Scripts.SuperRummyService.Services.VOs {

    //------------------------------------------------------------------------

    using System.Collections.Generic;

    using Assets.Game.Scripts.SuperRummyService.Enums;
    using Assets.Game.Scripts.SuperRummyService.VOs;

    //------------------------------------------------------------------------

    public class MatchResultVO {

        public List<GridCellVO> Matches = new List<GridCellVO> ();
        public GridCellVO Origin;
        /// <summary>
        /// Starts as a new instance, so Counts is not null unless it is reassigned.
        /// </summary>
        public GridPositionVO Counts = new GridPositionVO();
        public TileVO Tile;
        public bool OriginDestroyed;
        public bool JokerRandom;
        public TileColor JokerColor;
        public bool UsingLuckyNumber;
        public bool FoundLastNumber;

        //--------------------------------------------------------------------

        public override string ToString() {

            // Tile, Counts and FoundLastNumber are left out of the text, and a null Matches list
            // prints as 0.
            return string.Format("[Matched: {0}, Origin: {1}, OriginDestroyed: {2}, JokerRandom: {3}, JokerColor: {4}, UsingLuckyNumber: {5}]", Matches == null ? 0 : Matches.Count, Origin, OriginDestroyed, JokerRandom, JokerColor, UsingLuckyNumber);

        }

    }

}
