// Replacement of StrangeIoC's implementation (absent here): signals with none, one or two values. Dispatch is
// synchronous: it calls the listeners in the order they were added (a listener added twice is called once; an AddOnce
// listener is dropped before it is called), then the commands bound to the signal. A listener added during a dispatch
// is first called by the next one; one removed during a dispatch is not called any more.
using System;
using System.Collections.Generic;

namespace Assets.StrangeIoC.scripts.strange.extensions.signal.impl
{
    public class BaseSignal
    {
        private readonly List<KeyValuePair<Delegate, bool>> _listeners = new List<KeyValuePair<Delegate, bool>>();

        // Called with the dispatched values after the listeners; set by the signal command binder.
        internal Action<object[]> CommandListener;

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        private protected void Add(Delegate listener, bool once)
        {
            if (_listeners.FindIndex(l => l.Key.Equals(listener)) < 0)
            {
                _listeners.Add(new KeyValuePair<Delegate, bool>(listener, once));
            }
        }

        private protected void Remove(Delegate listener)
        {
            _listeners.RemoveAll(l => l.Key.Equals(listener));
        }

        private protected void Run<TListener>(Action<TListener> call, object[] values) where TListener : class
        {
            foreach (var listener in _listeners.ToArray())
            {
                if (listener.Value ? _listeners.Remove(listener) : _listeners.Contains(listener))
                {
                    call(listener.Key as TListener);
                }
            }

            if (CommandListener != null)
            {
                CommandListener(values);
            }
        }
    }

    public class Signal : BaseSignal
    {
        public void AddListener(Action listener)
        {
            Add(listener, false);
        }

        public void AddOnce(Action listener)
        {
            Add(listener, true);
        }

        public void RemoveListener(Action listener)
        {
            Remove(listener);
        }

        public void Dispatch()
        {
            Run<Action>(l => l(), new object[0]);
        }
    }

    public class Signal<T> : BaseSignal
    {
        public void AddListener(Action<T> listener)
        {
            Add(listener, false);
        }

        public void AddOnce(Action<T> listener)
        {
            Add(listener, true);
        }

        public void RemoveListener(Action<T> listener)
        {
            Remove(listener);
        }

        public void Dispatch(T value)
        {
            Run<Action<T>>(l => l(value), new object[] { value });
        }
    }

    public class Signal<T, U> : BaseSignal
    {
        public void AddListener(Action<T, U> listener)
        {
            Add(listener, false);
        }

        public void AddOnce(Action<T, U> listener)
        {
            Add(listener, true);
        }

        public void RemoveListener(Action<T, U> listener)
        {
            Remove(listener);
        }

        public void Dispatch(T value1, U value2)
        {
            Run<Action<T, U>>(l => l(value1, value2), new object[] { value1, value2 });
        }
    }
}
