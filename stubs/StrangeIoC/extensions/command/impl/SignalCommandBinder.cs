// Replacement of StrangeIoC's implementation (absent here): binds a signal to commands. Bind<S>() listens on the
// context's S, binding S as a singleton of the context first if no context binds it yet. Each dispatch makes new
// commands, injected from the context with the signal's values by their declared types; in sequence each starts when
// the one before is done, otherwise (in parallel, the default) all start at once. A Once() binding is removed at its
// first dispatch.
using System;
using System.Collections.Generic;
using Assets.StrangeIoC.scripts.strange.extensions.injector.impl;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.StrangeIoC.scripts.strange.extensions.command.impl
{
    public class SignalCommandBinder
    {
        private readonly CrossContextInjectionBinder _injectionBinder;
        private readonly Dictionary<Type, CommandBinding> _bindings = new Dictionary<Type, CommandBinding>();

        internal SignalCommandBinder(CrossContextInjectionBinder injectionBinder)
        {
            _injectionBinder = injectionBinder;
        }

        public CommandBinding Bind<T>()
        {
            Unbind<T>();
            if (!_injectionBinder.IsBound(typeof(T)))
            {
                _injectionBinder.Bind<T>().ToSingleton();
            }

            var binding = new CommandBinding((BaseSignal)(object)_injectionBinder.GetInstance<T>());
            var signalType = typeof(T);
            while (signalType.BaseType != typeof(BaseSignal))
            {
                signalType = signalType.BaseType;
            }

            var valueTypes = signalType.GetGenericArguments();
            binding.Signal.CommandListener += binding.Listener = values => Run(typeof(T), binding, valueTypes, values);
            _bindings[typeof(T)] = binding;
            return binding;
        }

        public CommandBinding GetBinding<T>()
        {
            CommandBinding binding;
            return _bindings.TryGetValue(typeof(T), out binding) ? binding : null;
        }

        public void Unbind<T>()
        {
            CommandBinding binding;
            if (_bindings.Remove(typeof(T), out binding))
            {
                binding.Signal.CommandListener -= binding.Listener;
            }
        }

        // A Once() binding removes itself only while it is still the one bound to its signal.
        private void Unbind(Type key, CommandBinding binding)
        {
            CommandBinding held;
            if (_bindings.TryGetValue(key, out held) && held == binding)
            {
                binding.Signal.CommandListener -= binding.Listener;
                _bindings.Remove(key);
            }
        }

        private void Run(Type key, CommandBinding binding, Type[] valueTypes, object[] values)
        {
            if (binding.IsOnce)
            {
                Unbind(key, binding);
            }

            var payload = new Dictionary<Type, object>();
            for (var i = 0; i < valueTypes.Length; i++)
            {
                payload[valueTypes[i]] = values[i];
            }

            Start(binding.Commands.ToArray(), 0, binding.IsSequence, payload);
        }

        private void Start(Type[] commands, int index, bool sequence, Dictionary<Type, object> payload)
        {
            for (; index < commands.Length; index++)
            {
                var command = (Command)Activator.CreateInstance(commands[index], true);
                Injector.Inject(command, _injectionBinder, payload);
                if (!sequence)
                {
                    command.Run(null);
                    continue;
                }

                var next = index + 1;
                command.Run(() => Start(commands, next, true, payload));
                return;
            }
        }
    }

    public class CommandBinding
    {
        internal readonly List<Type> Commands = new List<Type>();
        internal readonly BaseSignal Signal;
        internal Action<object[]> Listener;

        internal CommandBinding(BaseSignal signal)
        {
            Signal = signal;
        }

        internal bool IsSequence { get; private set; }

        internal bool IsOnce { get; private set; }

        public CommandBinding To<T>()
        {
            Commands.Add(typeof(T));
            return this;
        }

        public CommandBinding InSequence()
        {
            IsSequence = true;
            return this;
        }

        public CommandBinding InParallel()
        {
            IsSequence = false;
            return this;
        }

        public CommandBinding Once()
        {
            IsOnce = true;
            return this;
        }
    }
}
