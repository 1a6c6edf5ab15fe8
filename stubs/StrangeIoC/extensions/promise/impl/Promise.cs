// Replacement of StrangeIoC's implementation (absent here): Then listeners run on Dispatch, Fail listeners on
// ReportFail; one added after the promise has settled that way runs at once. Listeners are kept, so a later Dispatch
// reaches them again.
using System;
using System.Collections.Generic;
using Assets.StrangeIoC.scripts.strange.extensions.promise.api;

namespace Assets.StrangeIoC.scripts.strange.extensions.promise.impl
{
    public class Promise<T> : IPromise<T>
    {
        private readonly List<Action<T>> _then = new List<Action<T>>();
        private readonly List<Action<Exception>> _fail = new List<Action<Exception>>();
        private bool _resolved;
        private T _value;
        private Exception _error;

        public IPromise<T> Then(Action<T> listener)
        {
            _then.Add(listener);
            if (_resolved)
            {
                listener(_value);
            }

            return this;
        }

        public IPromise<T> Fail(Action<Exception> listener)
        {
            _fail.Add(listener);
            if (_error != null)
            {
                listener(_error);
            }

            return this;
        }

        public void Dispatch(T value)
        {
            _resolved = true;
            _value = value;
            foreach (var listener in _then.ToArray())
            {
                listener(value);
            }
        }

        public void ReportFail(Exception error)
        {
            _error = error;
            foreach (var listener in _fail.ToArray())
            {
                listener(error);
            }
        }
    }

    public class Promise : IPromise
    {
        private readonly Promise<bool> _promise = new Promise<bool>();

        public IPromise Then(Action listener)
        {
            _promise.Then(value => listener());
            return this;
        }

        public void Dispatch()
        {
            _promise.Dispatch(true);
        }
    }
}
