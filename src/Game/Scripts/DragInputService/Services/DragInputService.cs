/*
 * Turns the scene's raw drag signals into filtered drag-start and drag-end signals for other code.
 * PostConstruct finds the DragInputServiceView in the scene, copies the threshold into it and
 * subscribes to its OnStartDrag and OnEndDrag. Each incoming Transform goes through Filter and, if
 * accepted, is dispatched again on OnDragStart or OnDragEnd. Callers choose what passes with
 * RegisterAny, Register(tag) or Register<T>(). Active switches the subscription on and off, and
 * Destroy shuts the service down for good.
 */
using System;
using System.Collections.Generic;
using Assets.Game.Scripts.DragInputService.Services.Interfaces;
using Assets.Game.Scripts.DragInputService.Views;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.Game.Scripts.DragInputService.Services
{
    public class DragInputService : IDragInputService
    {
        private DragInputServiceView _view;
        
        private bool _any;
        /// <summary>
        /// Set only by Destroy; after that, registrations are ignored and listeners are never added
        /// again.
        /// </summary>
        private bool _destroyed;
        private bool _active = true;
        /// <summary>
        /// Held here until a view exists; the mediator compares it against mouse movement in screen
        /// pixels.
        /// </summary>
        private float _dragTreshold = 5f;

        private readonly Signal<Transform> _onDragStart = new Signal<Transform>();
        private readonly Signal<Transform> _onDragEnd = new Signal<Transform>();

        private readonly List<string> _tagList = new List<string>();
        private readonly List<Type> _typeList = new List<Type>();

        public bool Active
        {
            get { return _active; }
            set
            {
                _active = value;
                SetListeners(_active);
            }
        }

        public float DragTreshold
        {
            // Once a view is present its value wins, so changes made on the view itself show up
            // here.
            get { return _view != null ? _view.DragTreshold : _dragTreshold; }
            set
            {
                _dragTreshold = value;
                if (_view != null)
                {
                    _view.DragTreshold = _dragTreshold;
                }
            }
        }

        public Signal<Transform> OnDragStart
        {
            get { return _onDragStart; }
        }

        public Signal<Transform> OnDragEnd
        {
            get { return _onDragEnd; }
        }

        [PostConstruct]
        public void PostConstruct()
        {
            // Throws when the scene has no such view, so this service can't be built before one
            // exists.
            _view = UnityEngine.Object.FindObjectOfType<DragInputServiceView>();
            if (_view == null)
            {
                throw new MissingComponentException("GridInputServiceView not found in Scene.");
            }

            _view.DragTreshold = DragTreshold;
            SetListeners(_active);
        }

        public void RegisterAny(bool status = true)
        {
            if (_destroyed)
            {
                return;
            }
            _any = status;
        }

        public void Register(string tag)
        {
            // Removing first keeps at most one copy of the tag, so a single UnRegister always
            // clears it.
            UnRegister(tag);
            if (_destroyed)
            {
                return;
            }
            _tagList.Add(tag);
        }

        public void UnRegister(string tag)
        {
            _tagList.Remove(tag);
        }

        public void Register<T>() where T : Component
        {
            UnRegister<T>();
            if (_destroyed)
            {
                return;
            }
            _typeList.Add(typeof(T));
        }

        public void UnRegister<T>() where T : Component
        {
            _typeList.Remove(typeof(T));
        }

        /// <summary>
        /// Irreversible: clears the filters, unsubscribes from the view and drops every listener on
        /// both outgoing signals.
        /// </summary>
        public void Destroy()
        {
            _destroyed = true;
            _active = false;
            _any = false;
            
            _tagList.Clear();
            _typeList.Clear();
            
            SetListeners(false);
            OnDragStart.RemoveAllListeners();
            OnDragEnd.RemoveAllListeners();
        }

        private void SetListeners(bool status)
        {
            // With no view nothing happens, so an Active change made before PostConstruct only
            // takes effect there.
            if (_view == null || _view.gameObject == null)
            {
                return;
            }

            // Removing before adding keeps repeated calls from stacking duplicate subscriptions.
            _view.OnStartDrag.RemoveListener(OnStartDragListener);
            _view.OnEndDrag.RemoveListener(OnEndDragListener);

            if (!status || _destroyed)
            {
                return;
            }
            _view.OnStartDrag.AddListener(OnStartDragListener);
            _view.OnEndDrag.AddListener(OnEndDragListener);
        }

        private void OnStartDragListener(Transform transform)
        {
            // Checked again on every event, so anything that arrives while inactive or destroyed
            // is dropped.
            if (!_active || _destroyed)
            {
                return;
            }
            if (Filter(transform))
            {
                OnDragStart.Dispatch(transform);
            }
        }

        private void OnEndDragListener(Transform transform)
        {
            if (!_active || _destroyed)
            {
                return;
            }
            if (Filter(transform))
            {
                OnDragEnd.Dispatch(transform);
            }
        }

        /// <summary>
        /// Any-mode passes everything; otherwise one registered tag or any one registered component
        /// type is enough. For example, with only Register&lt;BoxCollider2D&gt;(), an object
        /// lacking that component fails whatever its tag.
        /// </summary>
        private bool Filter(Transform transform)
        {
            if (_any)
            {
                return true;
            }
            if (_tagList.IndexOf(transform.gameObject.tag) > -1)
            {
                return true;
            }
            foreach (var type in _typeList)
            {
                if (transform.GetComponent(type) == null)
                {
                    continue;
                }
                return true;
            }
            return false;
        }
    }
}
