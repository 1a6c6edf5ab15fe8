using System.Linq;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.Views;
using Assets.Main.Scripts.Views;
using UnityEngine;

namespace Tests.Main
{
    /// <summary>A game started with the main menu's Play button by a returning player who has done the tutorial.</summary>
    public abstract class IngameTest : ProgramTest
    {
        internal IngameView Play()
        {
            Boot(3f);
            var prefs = Get<IPersistenceService>();
            prefs.SetBool("SuperTutorial.Active", false);
            prefs.SetInt("SuperTutorial.Step", 2);
            prefs.SetBool("SuperTutorial.Trash", true);
            View<MainView>().PlayButton.onClick.Invoke();
            Frames(2f);
            return View<IngameView>();
        }

        internal T View<T>() where T : MonoBehaviour
        {
            return Get<IViewManagerService>().GetOnly<T>();
        }

        /// <summary>Presses on the first tile of the tray, moves the finger up and lets go; tells whether a drag began.</summary>
        protected bool Press()
        {
            var tray = Object.FindObjectOfType<TileContainerView>().transform;
            var tile = Object.FindObjectsOfType<TileView>().First(t => t.transform.parent == tray);
            var start = Camera.main.WorldToScreenPoint(tile.transform.position);
            Input.SetMouse(start, true);
            Frames(0.05f);
            Input.SetMouse(start + new Vector3(0, 100, 0), true);
            Frames(0.05f);
            var dragging = Get<IIngameModel>().State == GameState.Dragging;
            Input.SetMouse(start + new Vector3(0, 100, 0), false);
            Frames(0.5f);
            return dragging;
        }
    }
}
