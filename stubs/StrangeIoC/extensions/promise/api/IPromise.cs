// Replacement of StrangeIoC's implementation (absent here): promises, as their callers use them.
using System;

namespace Assets.StrangeIoC.scripts.strange.extensions.promise.api
{
    public interface IPromise
    {
        IPromise Then(Action listener);

        void Dispatch();
    }

    public interface IPromise<T>
    {
        IPromise<T> Then(Action<T> listener);

        IPromise<T> Fail(Action<Exception> listener);

        void Dispatch(T value);

        void ReportFail(Exception error);
    }
}
