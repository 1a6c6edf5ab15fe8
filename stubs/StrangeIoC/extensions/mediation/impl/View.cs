// Replacement of StrangeIoC's implementation (absent here): a view registers when it starts (so whoever made it can
// set it up and parent it first) with the context of the nearest ContextView above it, else with the first context;
// then it passes its enable, disable and destroy on to that context's mediation binder.
using Assets.StrangeIoC.scripts.strange.extensions.context.api;
using Assets.StrangeIoC.scripts.strange.extensions.context.impl;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.api;
using UnityEngine;

namespace Assets.StrangeIoC.scripts.strange.extensions.mediation.impl
{
    public class View : MonoBehaviour, IView
    {
        private IContext _context;

        private void Start()
        {
            for (var parent = transform; parent != null && _context == null; parent = parent.parent)
            {
                var contextView = parent.GetComponent<ContextView>();
                _context = contextView != null ? contextView.context : null;
            }

            _context = _context ?? MVCSContext.firstContext;
            Trigger(MediationEvent.AWAKE);
        }

        private void OnEnable()
        {
            Trigger(MediationEvent.ENABLED);
        }

        private void OnDisable()
        {
            Trigger(MediationEvent.DISABLED);
        }

        private void OnDestroy()
        {
            Trigger(MediationEvent.DESTROYED);
        }

        private void Trigger(MediationEvent evt)
        {
            if (_context != null)
            {
                _context.mediationBinder.Trigger(evt, this);
            }
        }
    }
}
