using Assets.Core;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.context.impl;
using UnityEngine;

namespace Tests.Game
{
    /// <summary>
    /// Boots the program (remote-config defaults, application model, prefs), then binds the game core as the game
    /// context does, for a player past the tutorial, on the game view's 5x5 grid.
    /// </summary>
    public abstract class GameRulesTest : ProgramTest
    {
        private SignalContext _game;

        protected GameRulesTest()
        {
            Start();
        }

        /// <summary>Starts the program and the game core afresh on what is saved, as on the app's next launch.</summary>
        protected void Start()
        {
            Relaunch();
            _game = new SignalContext(new GameObject("Game").AddComponent<ContextView>());
            SuperRummyServiceConfig.Bind(_game);
            GameTest.TutorialFinished(Get<IPersistenceService>());
            Game<IGridModel>().Generate(5, 5);
        }

        protected T Game<T>()
        {
            return _game.injectionBinder.GetInstance<T>();
        }

        protected GridCellVO Put(int x, int y, TileVO tile)
        {
            var cell = Game<IGridModel>().GetCell(x, y);
            cell.Type = tile;
            return cell;
        }
    }
}
