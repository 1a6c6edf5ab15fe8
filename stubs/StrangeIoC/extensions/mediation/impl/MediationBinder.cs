// Replacement of StrangeIoC's implementation (absent here): binds view types to mediator types. A registering view
// of a bound type gets its mediator added to its GameObject, injected from the context with the view, then
// OnRegister and OnEnabled; the binder keeps it, so OnRemove still runs after the binding is gone. A view of an
// unbound type gets no mediator.
using System;
using System.Collections.Generic;
using Assets.StrangeIoC.scripts.strange.extensions.injector.impl;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.api;
using UnityEngine;

namespace Assets.StrangeIoC.scripts.strange.extensions.mediation.impl
{
    public class MediationBinder : IMediationBinder
    {
        private readonly CrossContextInjectionBinder _injectionBinder;
        private readonly Dictionary<Type, MediationBinding> _bindings = new Dictionary<Type, MediationBinding>();
        private readonly Dictionary<IView, Mediator> _mediators = new Dictionary<IView, Mediator>(ReferenceEqualityComparer.Instance);

        internal MediationBinder(CrossContextInjectionBinder injectionBinder)
        {
            _injectionBinder = injectionBinder;
        }

        public IMediationBinding Bind<T>()
        {
            var binding = new MediationBinding();
            _bindings[typeof(T)] = binding;
            return binding;
        }

        public IMediationBinding BindView<T>()
        {
            return Bind<T>();
        }

        public void Unbind<T>()
        {
            _bindings.Remove(typeof(T));
        }

        public void Trigger(MediationEvent evt, IView view)
        {
            Mediator mediator;
            MediationBinding binding;
            if (evt == MediationEvent.AWAKE && _bindings.TryGetValue(view.GetType(), out binding) && binding.Mediator != null)
            {
                mediator = (Mediator)((Component)view).gameObject.AddComponent(binding.Mediator);
                Injector.Inject(mediator, _injectionBinder, new Dictionary<Type, object> { { view.GetType(), view } });
                _mediators[view] = mediator;
                mediator.OnRegister();
                mediator.OnEnabled();
            }
            else if (_mediators.TryGetValue(view, out mediator))
            {
                if (evt == MediationEvent.ENABLED)
                {
                    mediator.OnEnabled();
                }
                else if (evt == MediationEvent.DISABLED)
                {
                    mediator.OnDisabled();
                }
                else if (evt == MediationEvent.DESTROYED)
                {
                    _mediators.Remove(view);
                    mediator.OnRemove();
                }
            }
        }
    }

    public class MediationBinding : IMediationBinding
    {
        internal Type Mediator { get; private set; }

        public IMediationBinding To<T>()
        {
            Mediator = typeof(T);
            return this;
        }
    }
}
