using System.Collections.Generic;
using System.Linq;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Game.Scripts.SuperRummyService.VOs.SaveGame;
using Assets.Game.Scripts.Views;
using Assets.Main.Scripts.Views;
using Newtonsoft.Json;
using UnityEngine;

namespace Tests.Game
{
    /// <summary>Plays as a returning player: the tutorial finished, the main menu's Play pressed.</summary>
    public abstract class GameTest : ProgramTest
    {
        /// <summary>Boots to the main menu, leaves the tutorial finished (TutorialFinished, with or without the trash
        /// lesson), optionally puts a saved game or other device data in place, presses Play and lets the tray be
        /// dealt.</summary>
        internal void Play(SaveGameVO saved = null, System.Action<IPersistenceService> returning = null, bool trashLesson = false)
        {
            Boot(3f);
            var persistence = Get<IPersistenceService>();
            TutorialFinished(persistence, trashLesson);
            if (saved != null)
            {
                persistence.SetString("SaveGame", JsonConvert.SerializeObject(saved));
            }
            if (returning != null) returning(persistence);
            PressPlay();
        }

        /// <summary>Leaves the device data as TutorialService leaves a finished tutorial: switched off at its last step,
        /// 2 (its Done, Step 3 or more, stays false). The trash lesson comes after it, on turn 2 of a game; trashLesson
        /// marks that done too.</summary>
        internal static void TutorialFinished(IPersistenceService persistence, bool trashLesson = false)
        {
            persistence.SetBool("SuperTutorial.Active", false);
            persistence.SetInt("SuperTutorial.Step", 2);
            if (trashLesson) persistence.SetBool("SuperTutorial.Trash", true);
        }

        protected void PressPlay()
        {
            View<MainView>().PlayButton.onClick.Invoke();
            Frames(2f);
        }

        /// <summary>A saved game written as rows of tiles (see Tile; "." an empty cell) and the hand.</summary>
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

        /// <summary>A saved 5x5 game holding the given tiles by position and the given hand.</summary>
        private static SaveGameVO Saved(Dictionary<(int, int), TileVO> grid, params TileVO[] hand)
        {
            return new SaveGameVO
            {
                GridModel = new GridModelSaveVO
                {
                    Size = new GridPositionVO { X = 5, Y = 5 },
                    Grid = grid.Select(c => new GridCellVO { Type = c.Value, Position = new GridPositionVO { X = c.Key.Item1, Y = c.Key.Item2 } }).ToList()
                },
                SuperRummyService = new SuperRummyServiceSaveVO
                {
                    NextTiles = hand,
                    LuckyNumberCell = new GridCellVO { Position = new GridPositionVO { X = 4, Y = 4 }, LuckyNumber = 9 }
                },
                IngameModel = new IngameModelSaveVO { Level = 1 },
                IngameStatsModel = new IngameStatsModelSaveVO()
            };
        }

        /// <summary>A saved game at 120 points with no match anywhere and one cell left at (4,4); the hand holds one tile.</summary>
        protected static SaveGameVO AlmostFullBoard()
        {
            var saved = Board(". . K6",
                "R1 B3 Y5 K7 R9",
                "Y11 K13 R2 B4 Y6",
                "K8 R10 B12 Y1 K3",
                "B5 Y7 K9 R11 B13",
                "R4 B6 Y8 K10 .");
            saved.IngameModel.Score = 120;
            saved.IngameModel.Level = 2;
            return saved;
        }

        /// <summary>Plays the almost full board and drops the hand's tile on its last cell, which fills the grid and ends
        /// the game; gives the game-over screen.</summary>
        internal GameOverView PlayUntilGameOver()
        {
            Play(AlmostFullBoard());
            Drag(Hand("K6"), Cell(4, 4).transform.position, 3f);
            return View<GameOverView>();
        }

        protected static TileView[] Tray()
        {
            var tray = Object.FindObjectOfType<TileContainerView>().transform;
            return Enumerable.Range(0, tray.childCount).Select(i => tray.GetChild(i).GetComponent<TileView>()).ToArray();
        }

        protected static TileView Hand(string token)
        {
            return Tray().FirstOrDefault(t => t.Tile.Equals(Tile(token)));
        }

        /// <summary>A tile written as text: "." none, "J" a colourless joker, else a colour (K black, R red, Y yellow,
        /// B blue) and a number, or "J" and a colour for a joker of that colour ("JR" a red joker).</summary>
        internal static TileVO Tile(string token)
        {
            if (token == ".") return null;
            if (token == "J") return TileVO.Joker();
            var joker = token[0] == 'J';
            var color = new Dictionary<char, TileColor> { { 'K', TileColor.Black }, { 'R', TileColor.Red }, { 'Y', TileColor.Yellow }, { 'B', TileColor.Blue } }[token[joker ? 1 : 0]];
            return joker ? TileVO.Joker(color) : TileVO.Normal(color, int.Parse(token.Substring(1)));
        }

        protected static GridTileView Cell(int x, int y)
        {
            return Object.FindObjectsOfType<GridTileView>().Single(c => c.Cell.Position.X == x && c.Cell.Position.Y == y);
        }

        /// <summary>The in-game booster button of the given type.</summary>
        protected static BoosterView Booster(BoosterType type)
        {
            return Object.FindObjectsOfType<BoosterView>().Single(b => b.Type == type);
        }

        /// <summary>Presses on the tile, drags it so that it (held 80 px above the finger) lies over the target, releases.</summary>
        protected static void Drag(Component tile, Vector3 target, float after = 1f)
        {
            var camera = Camera.main;
            var from = camera.WorldToScreenPoint(tile.transform.position);
            var to = camera.WorldToScreenPoint(target) - new Vector3(0, 80, 0);
            Input.SetMouse(from, true);
            Frames(0.1f);
            Input.SetMouse(from + (to - from) * 0.5f, true);
            Frames(0.1f);
            Input.SetMouse(to, true);
            Frames(0.1f);
            Input.SetMouse(to, false);
            Frames(after);
        }

        /// <summary>Presses on the first tile of the tray, moves the finger up and lets go; tells whether a drag began.</summary>
        protected bool Press()
        {
            var finger = Hold();
            var dragging = Get<IIngameModel>().State == GameState.Dragging;
            LetGo(finger);
            return dragging;
        }

        /// <summary>Presses on the first tile of the tray and moves the finger up, keeping it down; gives where it is.</summary>
        protected static Vector3 Hold()
        {
            var start = Camera.main.WorldToScreenPoint(Tray()[0].transform.position);
            Input.SetMouse(start, true);
            Frames(0.05f);
            Input.SetMouse(start + new Vector3(0, 100, 0), true);
            Frames(0.05f);
            return start + new Vector3(0, 100, 0);
        }

        protected static void LetGo(Vector3 finger)
        {
            Input.SetMouse(finger, false);
            Frames(0.5f);
        }
    }
}
