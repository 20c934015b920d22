/*
 * Lets async handlers subscribe with += and -= and then be awaited in turn by InvokeAsync. The
 * constructor is private, so an instance only comes from += on a null event, and a lock guards the
 * handler list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorroTo.Core.SmartClient.Libs
{
    public class AsyncEvent<TEventArgs>
    where TEventArgs : EventArgs
    {
        private readonly List<Func<object, TEventArgs, Task>> invocationList;
        private readonly object locker;

        private AsyncEvent()
        {
            invocationList = new List<Func<object, TEventArgs, Task>>();
            locker = new object();
        }

        public static AsyncEvent<TEventArgs> operator +(AsyncEvent<TEventArgs> e, Func<object, TEventArgs, Task> callback)
        {
            if (callback == null) throw new NullReferenceException("callback is null");

            if (e == null) e = new AsyncEvent<TEventArgs>();

            lock (e.locker) e.invocationList.Add(callback);
            return e;
        }

        public static AsyncEvent<TEventArgs> operator -(AsyncEvent<TEventArgs> e, Func<object, TEventArgs, Task> callback)
        {
            if (callback == null) throw new NullReferenceException("callback is null");

            //Note: It is responsibility of the user to handle
            //exceptions inside the declared callback
            if (e == null) return null;

            lock (e.locker) e.invocationList.Remove(callback);
            return e;
        }

        async public Task InvokeAsync(object sender, TEventArgs eventArgs)
        {
            List<Func<object, TEventArgs, Task>> tmpInvocationList;
            // Copying under the lock lets handlers be added or removed during an invocation
            // without disturbing this loop. Callbacks are awaited one at a time in subscription
            // order; one added twice runs twice, and one that throws stops the rest.
            lock (locker) tmpInvocationList = new List<Func<object, TEventArgs, Task>>(invocationList);

            foreach (var callback in tmpInvocationList)
                await callback(sender, eventArgs);
        }
    }
}
