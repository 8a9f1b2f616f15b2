// Stand-in for the promise plug-in (not this project's code).
using System;

namespace Promises
{
    public class Promise
    {
        Action done;

        public bool IsResolved { get; private set; }

        public void Done(Action callback)
        {
            if (IsResolved)
                callback();
            else
                done += callback;
        }

        internal void Resolve()
        {
            IsResolved = true;
            Action callbacks = done;
            done = null;
            callbacks?.Invoke();
        }
    }

    public class Promise<T> : Promise
    {
        internal T value;

        public void Done(Action<T> callback) => Done(() => callback(value));
    }

    public class Deferred
    {
        readonly Promise promise = new Promise();

        public void Resolve() => promise.Resolve();

        public Promise Promise() => promise;
    }

    public class Deferred<T>
    {
        readonly Promise<T> promise = new Promise<T>();

        public void Resolve(T value)
        {
            promise.value = value;
            promise.Resolve();
        }

        public Promise<T> Promise() => promise;
    }
}
