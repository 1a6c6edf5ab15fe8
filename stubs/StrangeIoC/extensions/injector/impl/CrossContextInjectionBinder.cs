// Replacement of StrangeIoC's implementation (absent here): a context's injection binder. It looks a key up in its own
// bindings first, then in the shared cross-context binder (CrossContextBinder) that every context of the app uses.
// A binding without ToSingleton gives a new instance per injection; Unbind removes the binding wherever it lives and
// runs [Deconstruct] on the singleton it made.
using System;
using System.Collections.Generic;
using Assets.StrangeIoC.scripts.strange.extensions.injector.api;

namespace Assets.StrangeIoC.scripts.strange.extensions.injector.impl
{
    public class CrossContextInjectionBinder : ICrossContextInjectionBinder
    {
        private readonly Dictionary<(Type, object), InjectionBinding> _bindings = new Dictionary<(Type, object), InjectionBinding>();

        public IInjectionBinder CrossContextBinder { get; set; }

        public IInjectionBinding Bind<T>()
        {
            var binding = new InjectionBinding(this, typeof(T));
            Put(binding);
            return binding;
        }

        public void Unbind<T>()
        {
            var binding = Find(typeof(T), null);
            if (binding == null)
            {
                return;
            }

            binding.RemoveFromHome();
            if (binding.HoldsSingleton)
            {
                Injector.Deconstruct(binding.Value);
            }
        }

        public T GetInstance<T>()
        {
            return (T)GetInstance(typeof(T), null, null);
        }

        internal bool IsBound(Type type)
        {
            return Find(type, null) != null;
        }

        internal object GetInstance(Type type, object name, object target)
        {
            var binding = Find(type, name);
            if (binding == null)
            {
                throw new InvalidOperationException(string.Format("No injection binding for {0}{1}{2}", type,
                    name == null ? "" : " named " + name, target == null ? "" : " in " + target.GetType()));
            }

            return binding.GetInstance();
        }

        internal void Put(InjectionBinding binding)
        {
            _bindings[(binding.Key, binding.Name)] = binding;
        }

        internal void Remove(InjectionBinding binding)
        {
            InjectionBinding held;
            if (_bindings.TryGetValue((binding.Key, binding.Name), out held) && held == binding)
            {
                _bindings.Remove((binding.Key, binding.Name));
            }
        }

        private InjectionBinding Find(Type type, object name)
        {
            InjectionBinding binding;
            if (_bindings.TryGetValue((type, name), out binding))
            {
                return binding;
            }

            var shared = CrossContextBinder as CrossContextInjectionBinder;
            return shared == null ? null : shared.Find(type, name);
        }
    }
}
