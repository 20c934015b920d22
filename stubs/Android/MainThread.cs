// Stand-in for Android's main thread and its Looper: one thread that runs posted work and timers
// in order, with a SynchronizationContext so that await continuations come back to it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;

[assembly: InternalsVisibleTo("AndroidLauncher")]

namespace Android.OS
{
    internal sealed class MainThread : SynchronizationContext
    {
        // The UI thread of the running app process; null while no app runs.
        internal static MainThread Current;
        // Runs after each piece of work (the Forms platform tracks the pages shown).
        internal static Action AfterWork;

        // Timer: a timer that has not fired yet; Recurring: one that asked to run again.
        enum Kind { Work, Timer, Recurring, Ticker }

        sealed class Item
        {
            public long Due, Seq, Interval;
            public Func<bool> Run;
            public Kind Kind;
            public bool Canceled;
        }

        readonly object _gate = new object();
        readonly List<Item> _items = new List<Item>();
        readonly Stopwatch _clock = Stopwatch.StartNew();
        readonly Thread _thread;
        Item _running;
        long _seq;
        // The animations running, by ticker handle, with when each started.
        readonly Dictionary<int, long> _animations = new Dictionary<int, long>();

        // The main thread that work descends from: it flows to the work it starts (tasks, timer and
        // I/O callbacks); pool threads are counted while they run such work. (Dedicated threads,
        // such as the runtime's timer thread, keep the value they started with: not counted.)
        static readonly AsyncLocal<MainThread> Origin = new AsyncLocal<MainThread>(e =>
        {
            if (!e.ThreadContextChanged || !Thread.CurrentThread.IsThreadPoolThread) return;
            if (e.PreviousValue != null) Interlocked.Decrement(ref e.PreviousValue._workers);
            if (e.CurrentValue != null) Interlocked.Increment(ref e.CurrentValue._workers);
        });

        int _workers;

        // Pool threads now running work that started from this thread.
        internal int Workers => Volatile.Read(ref _workers);

        // Pieces of work run so far (recurring timers and long animations not counted).
        internal int Executed;
        internal bool Stopped;
        internal readonly List<Exception> Errors = new List<Exception>();

        internal MainThread()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        internal bool IsCurrent => Thread.CurrentThread == _thread;
        long Now => _clock.ElapsedMilliseconds;

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));
        public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));
        public override SynchronizationContext CreateCopy() => this;

        internal void Post(Action action) => Add(new Item { Run = () => { action(); return false; }, Kind = Kind.Work });

        // Calls back after the interval, again while it returns true.
        internal object StartTimer(TimeSpan interval, Func<bool> callback, bool ticker = false)
        {
            var ms = Math.Max(0, (long)interval.TotalMilliseconds);
            var item = new Item { Run = callback, Interval = ms, Kind = ticker ? Kind.Ticker : Kind.Timer, Due = Now + ms };
            Add(item);
            return item;
        }

        internal void AnimationStarted(int handle)
        {
            lock (_gate) _animations[handle] = Now;
        }

        internal void AnimationEnded(int handle)
        {
            lock (_gate) _animations.Remove(handle);
        }

        internal void Cancel(object timer)
        {
            lock (_gate)
            {
                var item = (Item)timer;
                item.Canceled = true;
                _items.Remove(item);
            }
        }

        void Add(Item item)
        {
            lock (_gate)
            {
                if (Stopped) return;
                item.Seq = _seq++;
                if (item.Kind == Kind.Work) item.Due = Now;
                _items.Add(item);
                Monitor.PulseAll(_gate);
            }
        }

        // True while work waits or runs: posted work, a timer that has not fired yet and is due
        // within a second, or an animation running for less than 5 s. Recurring timers don't count.
        internal bool Busy
        {
            get
            {
                lock (_gate)
                {
                    if (_running != null && Counts(_running, false)) return true;
                    foreach (var item in _items)
                        if (Counts(item, true)) return true;
                    return false;
                }
            }
        }

        bool Counts(Item item, bool waiting) => !item.Canceled && (
            item.Kind == Kind.Work || item.Kind == Kind.Timer && (!waiting || item.Due - Now <= 1000) ||
            item.Kind == Kind.Ticker && _animations.Values.Any(start => Now - start < 5000));

        void Loop()
        {
            SetSynchronizationContext(this);
            Origin.Value = this;
            while (true)
            {
                Item next = null;
                lock (_gate)
                {
                    while (true)
                    {
                        if (Stopped) return;
                        next = null;
                        foreach (var item in _items)
                            if (next == null || item.Due < next.Due || item.Due == next.Due && item.Seq < next.Seq) next = item;
                        if (next != null && next.Due <= Now) break;
                        Monitor.Wait(_gate, next == null ? Timeout.Infinite : (int)Math.Max(1, next.Due - Now));
                    }
                    _items.Remove(next);
                    _running = next;
                }
                var again = false;
                try { again = next.Run(); }
                catch (Exception e) { Report(e); }
                try { AfterWork?.Invoke(); }
                catch (Exception e) { Report(e); }
                lock (_gate)
                {
                    _running = null;
                    if (Counts(next, false)) Executed++;
                    if (again && !next.Canceled && next.Kind != Kind.Work && !Stopped)
                    {
                        if (next.Kind == Kind.Timer) next.Kind = Kind.Recurring;
                        next.Due = Now + next.Interval;
                        next.Seq = _seq++;
                        _items.Add(next);
                    }
                }
            }
        }

        // An exception nothing caught on the UI thread (it would crash the app on a device).
        internal void Report(Exception e)
        {
            lock (Errors) Errors.Add(e);
            Console.Error.WriteLine("Unhandled exception on the main thread: " + e);
        }

        // Runs func on this thread and waits for it; its exception is rethrown to the caller.
        internal T Invoke<T>(Func<T> func)
        {
            if (IsCurrent) return func();
            var result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { result = func(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                while (!done.Wait(100))
                    if (!_thread.IsAlive) throw new InvalidOperationException("The app's main thread has stopped.");
            }
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        internal void Invoke(Action action) => Invoke(() =>
        {
            action();
            return 0;
        });

        // Drops all waiting work; the thread ends after the work it is running.
        internal void Stop()
        {
            lock (_gate)
            {
                Stopped = true;
                _items.Clear();
                Monitor.PulseAll(_gate);
            }
            if (!IsCurrent) _thread.Join(5000);
        }
    }
}
