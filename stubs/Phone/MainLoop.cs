// Stand-in for the phone's main (UI) thread; the phone and Forms' renderer are not rebuilt.
// One loop on the thread that starts the phone: Device.BeginInvokeOnMainThread, await continuations
// (it is that thread's SynchronizationContext) and Device.StartTimer callbacks all run here, one at a time.
// Time passes for the app only while a command is being carried out (see Screen).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace TelneTo.Phone
{
    public sealed class MainLoop : SynchronizationContext
    {
        readonly Queue<Action> queue = new Queue<Action>();
        readonly List<(long due, TimeSpan interval, Func<bool> callback)> timers = new List<(long, TimeSpan, Func<bool>)>();
        readonly Stopwatch clock = Stopwatch.StartNew();

        public MainLoop() { Thread = Thread.CurrentThread; }

        public Thread Thread { get; }

        // Errors thrown by the app's work on the main thread: the screen shows them.
        public event Action<Exception> Error;

        public void Post(Action action)
        {
            lock (queue)
            {
                queue.Enqueue(action);
                Monitor.PulseAll(queue);
            }
        }

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Thread)
            {
                d(state);
                return;
            }
            var done = new ManualResetEventSlim();
            Post(() => { try { d(state); } finally { done.Set(); } });
            done.Wait();
        }

        public override SynchronizationContext CreateCopy() => this;

        // A timer fires at most once a frame (16 ms), as the phone's loop draws frames in between.
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (queue)
            {
                timers.Add((clock.ElapsedMilliseconds + Math.Max(16, (long)interval.TotalMilliseconds), interval, callback));
                Monitor.PulseAll(queue);
            }
        }

        // Runs one piece of work (queued first, then a due timer), waiting at most waitMs for one.
        // Returns whether it was queued work, a timer, or nothing.
        Ran RunOne(int waitMs)
        {
            Action work = null;
            Ran ran = Ran.Nothing;
            lock (queue)
            {
                long until = clock.ElapsedMilliseconds + waitMs;
                while (work == null)
                {
                    if (queue.Count > 0)
                    {
                        work = queue.Dequeue();
                        ran = Ran.Queued;
                    }
                    else
                    {
                        long now = clock.ElapsedMilliseconds, next = until;
                        for (int i = 0; i < timers.Count && work == null; i++)
                        {
                            var t = timers[i];
                            if (t.due <= now)
                            {
                                timers.RemoveAt(i);
                                work = () => { if (t.callback()) StartTimer(t.interval, t.callback); };
                                ran = Ran.Timer;
                            }
                            else
                                next = Math.Min(next, t.due);
                        }
                        if (work == null)
                        {
                            if (now >= until)
                                return Ran.Nothing;
                            Monitor.Wait(queue, (int)Math.Max(1, next - now));
                        }
                    }
                }
            }
            try
            {
                work();
            }
            catch (Exception ex)
            {
                Error?.Invoke(ex);
            }
            return ran;
        }

        enum Ran { Nothing, Queued, Timer }

        // Runs the main thread until no work has been queued for quietMs (so that quick background
        // replies land too), or at most maxMs in all. Timers that come due meanwhile run too.
        public void RunUntilIdle(int quietMs = 150, int maxMs = 10000)
        {
            long end = clock.ElapsedMilliseconds + maxMs, quietFrom = clock.ElapsedMilliseconds;
            long left;
            while ((left = Math.Min(quietFrom + quietMs, end) - clock.ElapsedMilliseconds) > 0)
                if (RunOne((int)left) == Ran.Queued)
                    quietFrom = clock.ElapsedMilliseconds;
        }

        // Runs the main thread, its timers and whatever background work posts to it for the given time.
        public void RunFor(TimeSpan time)
        {
            long end = clock.ElapsedMilliseconds + (long)time.TotalMilliseconds;
            long left;
            while ((left = end - clock.ElapsedMilliseconds) > 0)
                RunOne((int)left);
            RunUntilIdle();
        }

        // Runs the main thread until the task is done (work it started on other threads may post here).
        public void RunUntil(Task task, int maxMs = 30000)
        {
            long end = clock.ElapsedMilliseconds + maxMs;
            while (!task.IsCompleted && clock.ElapsedMilliseconds < end)
                RunOne(20);
            RunUntilIdle();
        }
    }
}
