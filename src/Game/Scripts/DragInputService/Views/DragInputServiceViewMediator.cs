/*
 * Polls the left mouse button each frame and turns it into per-object drag signals on its view. A
 * press raycasts from the main camera into the 2D physics world and stores every hit. Once the
 * pointer has moved DragTreshold away, OnStartDrag fires once for each stored transform. A
 * release, or the next press, fires OnEndDrag for the same transforms and resets the state.
 */
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Game.Scripts.DragInputService.Views
{
    public class DragInputServiceViewMediator : Mediator
    {
        [Inject]
        public DragInputServiceView View { get; set; }

        private Transform[] _items;
        private bool _mouseDown;
        private bool _dragging;
        private Vector2 _startPosition = Vector2.zero;
    
        [UsedImplicitly]
        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                StartDrag();
            }
            if (Input.GetMouseButtonUp(0))
            {
                EndDrag();
            }
            // Starts at most once per press and only after a hit. For example, with threshold 5, a
            // press at (100,100) and the pointer at (103,104) are exactly 5 apart, so the drag
            // starts.
            if (!_mouseDown || _dragging || Vector2.Distance(_startPosition, Input.mousePosition) < View.DragTreshold)
            {
                return;
            }
            _dragging = true;
            Dispatch(View.OnStartDrag, _items);
        }

        private void StartDrag()
        {
            // Closes any unfinished press first so its objects still get their end signal.
            EndDrag();
            _startPosition = Input.mousePosition;

            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            var results = Physics2D.RaycastAll(ray.origin, ray.direction);
            if (results != null && results.Length > 0)
            {
                _items = new Transform[results.Length];
                
                for (var i = 0; i < results.Length; i++)
                {
                    _items[i] = results[i].transform;
                }

                _mouseDown = true;
            }
        }

        private void EndDrag()
        {
            // Sent even when the threshold was never reached, so an end can arrive without a
            // start.
            if (_items != null)
            {
                Dispatch(View.OnEndDrag, _items);
            }
            
            _mouseDown = false;
            _dragging = false;
            _startPosition = Vector2.zero;
            _items = null;
        }

        private void Dispatch(Signal<Transform> signal, Transform[] items)
        {
            if (items == null)
            {
                return;
            }
            for (var i = 0; i < items.Length; i++)
            {
                // Skips objects destroyed since the press.
                if (items[i] == null || items[i].gameObject == null)
                {
                    continue;
                }
                signal.Dispatch(items[i]);
            }
        }

        public override void OnRemove()
        {
            _items = null;
            View.OnStartDrag.RemoveAllListeners();
            View.OnEndDrag.RemoveAllListeners();
        }
    }
}
