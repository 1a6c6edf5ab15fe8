/*
 * Holds the Canvas whose world camera the mediator sets.
 */
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Game.Scripts.Views {
    public class GameCanvasView : View {
        public Canvas Canvas;
    }
}
