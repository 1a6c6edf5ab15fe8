/*
 * On registration, points the injected view's canvas at Camera.main as its world camera. Removal
 * does nothing.
 */
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Game.Scripts.Views {
    class GameCanvasViewMediator : Mediator {
        [Inject]
        public GameCanvasView View { get; set; }

        public override void OnRegister() {
            View.Canvas.worldCamera = Camera.main;
        }

        public override void OnRemove() {
        }
    }
}
