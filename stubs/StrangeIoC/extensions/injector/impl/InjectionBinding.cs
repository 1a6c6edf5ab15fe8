// Replacement of StrangeIoC's implementation (absent here): a binding of a type (and name) to a concrete type, a
// singleton or a value. It lives in its context's binder, or in the shared one once CrossContext() is called, and is
// always built by the binder of the context that made it.
using System;
using Assets.StrangeIoC.scripts.strange.extensions.injector.api;

namespace Assets.StrangeIoC.scripts.strange.extensions.injector.impl
{
    public class InjectionBinding : IInjectionBinding
    {
        private readonly CrossContextInjectionBinder _owner;
        private CrossContextInjectionBinder _home;
        private Type _concrete;
        private InjectionBindingType _type;

        internal InjectionBinding(CrossContextInjectionBinder owner, Type key)
        {
            _owner = owner;
            _home = owner;
            Key = key;
            _concrete = key;
        }

        internal Type Key { get; private set; }

        internal object Name { get; private set; }

        internal object Value { get; private set; }

        internal bool HoldsSingleton
        {
            get { return _type == InjectionBindingType.SINGLETON && Value != null; }
        }

        public IInjectionBinding To<T>()
        {
            _concrete = typeof(T);
            return this;
        }

        public IInjectionBinding ToSingleton()
        {
            _type = InjectionBindingType.SINGLETON;
            return this;
        }

        public IInjectionBinding ToValue(object value)
        {
            _type = InjectionBindingType.VALUE;
            Value = value;
            return this;
        }

        public IInjectionBinding ToName(object name)
        {
            _home.Remove(this);
            Name = name;
            _home.Put(this);
            return this;
        }

        public IInjectionBinding CrossContext()
        {
            _home.Remove(this);
            _home = (CrossContextInjectionBinder)_owner.CrossContextBinder;
            _home.Put(this);
            return this;
        }

        internal void RemoveFromHome()
        {
            _home.Remove(this);
        }

        internal object GetInstance()
        {
            if (_type == InjectionBindingType.VALUE || HoldsSingleton)
            {
                return Value;
            }

            var instance = Activator.CreateInstance(_concrete, true);
            if (_type == InjectionBindingType.SINGLETON)
            {
                // Stored before injection, so singletons that inject each other get this instance.
                Value = instance;
            }

            Injector.Inject(instance, _owner, null);
            return instance;
        }
    }
}
