using System.Collections.Generic;
using System.Linq;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Game.Scripts.SuperRummyService.VOs.SaveGame;
using Assets.Game.Scripts.Views;
using Assets.Main.Scripts.Views;
using Newtonsoft.Json;
using UnityEngine;

namespace Tests.Game
{
    /// <summary>
    /// A game started from the main menu's Play button by a returning player (tutorial and trash lesson done),
    /// optionally resuming a saved game written in the save service's format.
    /// </summary>
    public abstract class GameTest : ProgramTest
    {
        protected void Play(string saveGame = null, bool tutorialDone = true, bool trashLessonDone = true)
        {
            Boot(3f);
            var prefs = Get<IPersistenceService>();
            if (tutorialDone)
            {
                prefs.SetBool("SuperTutorial.Active", false);
                prefs.SetInt("SuperTutorial.Step", 2);
                prefs.SetBool("SuperTutorial.Trash", trashLessonDone);
            }
            if (saveGame != null)
            {
                prefs.SetString("SaveGame", saveGame);
            }
            Get<IViewManagerService>().GetOnly<MainView>().PlayButton.onClick.Invoke();
            Frames(2f);
        }

        /// <summary>
        /// A saved game: five rows of five cells ("." empty, "J" joker, colour letter K/R/Y/B and number, e.g.
        /// "R3"), the hand in the same notation, the score and level, the lucky cell's number at (luckyX, luckyY) and the turn.
        /// </summary>
        protected static string SaveGame(string[] rows, string hand, int score = 0, int level = 1, int luckyX = 4, int luckyY = 4, int lucky = 1, int turn = 0)
        {
            var cells = new List<GridCellVO>();
            for (var y = 0; y < rows.Length; y++)
            {
                var tokens = rows[y].Split(' ');
                for (var x = 0; x < tokens.Length; x++)
                {
                    cells.Add(new GridCellVO { Position = new GridPositionVO { X = x, Y = y }, Type = Tile(tokens[x]) });
                }
            }
            return JsonConvert.SerializeObject(new SaveGameVO
            {
                GridModel = new GridModelSaveVO { Size = new GridPositionVO { X = 5, Y = 5 }, Grid = cells },
                SuperRummyService = new SuperRummyServiceSaveVO
                {
                    NextTiles = hand.Split(' ').Select(Tile).ToArray(),
                    LuckyNumberCell = new GridCellVO { Position = new GridPositionVO { X = luckyX, Y = luckyY }, Type = cells[luckyY * 5 + luckyX].Type, LuckyNumber = lucky }
                },
                IngameModel = new IngameModelSaveVO { Score = score, Level = level },
                IngameStatsModel = new IngameStatsModelSaveVO { Turn = turn }
            });
        }

        private static TileVO Tile(string token)
        {
            if (token == ".") return null;
            if (token == "J") return TileVO.Joker();
            var color = new Dictionary<char, TileColor> { { 'K', TileColor.Black }, { 'R', TileColor.Red }, { 'Y', TileColor.Yellow }, { 'B', TileColor.Blue } }[token[0]];
            return TileVO.Normal(color, int.Parse(token.Substring(1)));
        }

        protected static GridTileView Cell(int x, int y)
        {
            return Object.FindObjectsOfType<GridTileView>().Single(c => c.Cell.Position.X == x && c.Cell.Position.Y == y);
        }

        /// <summary>The tray's tile of the given notation (e.g. "R3"), or null.</summary>
        protected static TileView Hand(string token)
        {
            var tile = Tile(token);
            return Object.FindObjectsOfType<TileView>().FirstOrDefault(t => t.CellView == null && t.transform.parent.name == "TileContainerView" && t.Tile.Equals(tile));
        }

        /// <summary>Presses on the object, drags it so that it ends over the target (the dragged tile rides 80 px above the finger) and lets go.</summary>
        protected static void Drag(Component from, Component to, float seconds = 2f)
        {
            var start = Camera.main.WorldToScreenPoint(from.transform.position);
            var end = Camera.main.WorldToScreenPoint(to.transform.position) - new Vector3(0, 80, 0);
            Input.SetMouse(start, true);
            Frames(0.05f);
            for (var i = 1; i <= 5; i++)
            {
                Input.SetMouse(start + (end - start) * (i / 5f), true);
                Frames(1f / 60f);
            }
            Input.SetMouse(end, false);
            Frames(seconds);
        }
    }
}
