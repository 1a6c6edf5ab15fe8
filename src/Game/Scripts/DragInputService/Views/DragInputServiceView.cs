/*
 * Scene component holding the drag threshold and the raw start and end drag signals that the
 * mediator fires and the service listens to.
 */
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.Game.Scripts.DragInputService.Views
{
    public class DragInputServiceView : View
    {
        public float DragTreshold = 5f;
        public Signal<Transform> OnStartDrag = new Signal<Transform>();
        public Signal<Transform> OnEndDrag = new Signal<Transform>();
    }
}
