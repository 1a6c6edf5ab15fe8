using System.Collections.Generic;
using System.Linq;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Game.Scripts.SuperRummyService.VOs.SaveGame;
using Assets.Game.Scripts.Views;

namespace Tests.Game
{
    /// <summary>Saved games written as rows of tiles: "." empty, "J" joker, else colour (K, R, Y, B) and number.</summary>
    public abstract class BoardTest : GameTest
    {
        protected static SaveGameVO Board(string hand, params string[] rows)
        {
            var grid = new Dictionary<(int, int), TileVO>();
            for (var y = 0; y < rows.Length; y++)
            {
                var tokens = rows[y].Split(' ');
                for (var x = 0; x < tokens.Length; x++)
                {
                    if (tokens[x] != ".") grid[(x, y)] = Tile(tokens[x]);
                }
            }
            return Saved(grid, hand.Split(' ').Select(Tile).ToArray());
        }

        protected static TileView Hand(string token)
        {
            return Tray().FirstOrDefault(t => t.Tile.Equals(Tile(token)));
        }

        private static TileVO Tile(string token)
        {
            if (token == ".") return null;
            if (token == "J") return TileVO.Joker();
            var color = new Dictionary<char, TileColor> { { 'K', TileColor.Black }, { 'R', TileColor.Red }, { 'Y', TileColor.Yellow }, { 'B', TileColor.Blue } }[token[0]];
            return TileVO.Normal(color, int.Parse(token.Substring(1)));
        }
    }
}
