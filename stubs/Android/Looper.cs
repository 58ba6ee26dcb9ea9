// Plain stand-in of Android's main thread: one thread runs posted work, timers and the
// SynchronizationContext that awaits come back to. It also tells when the app has settled: no
// posted work left, no HTTP request in flight, and a short quiet time since the last of them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.OS
{
    public static class Looper
    {
        static readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        static readonly Thread _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
        static int _pending;
        static int _requestsInFlight;
        static long _lastActivity;

        static Looper()
        {
            DiagnosticListener.AllListeners.Subscribe(new HttpRequestObserver());
            _thread.Start();
        }

        public static bool IsMainThread => Thread.CurrentThread == _thread;

        /// <summary>
        /// Runs action on the main thread; the app is not settled until it has run.
        /// </summary>
        public static void Post(Action action)
        {
            Interlocked.Increment(ref _pending);
            _queue.Add(() =>
            {
                try
                {
                    action();
                }
                finally
                {
                    Interlocked.Decrement(ref _pending);
                    Touch();
                }
            });
        }

        /// <summary>
        /// Runs callback on the main thread every interval until it returns false. Ticks alone do
        /// not keep the app from settling.
        /// </summary>
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _queue.Add(() =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }), null, interval, interval);
        }

        /// <summary>
        /// Runs action on the main thread and waits for it.
        /// </summary>
        public static void Send(Action action)
        {
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { action(); } finally { done.Set(); }
                });
                done.Wait();
            }
        }

        public static void WaitUntilSettled(TimeSpan quietTime, TimeSpan timeout)
        {
            var watch = Stopwatch.StartNew();
            while (watch.Elapsed < timeout)
            {
                long quietFor = Stopwatch.GetTimestamp() - Interlocked.Read(ref _lastActivity);
                if (Volatile.Read(ref _pending) == 0 && Volatile.Read(ref _requestsInFlight) == 0
                    && quietFor >= quietTime.TotalSeconds * Stopwatch.Frequency)
                {
                    return;
                }
                Thread.Sleep(20);
            }
        }

        static void Touch()
        {
            Interlocked.Exchange(ref _lastActivity, Stopwatch.GetTimestamp());
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new MainThreadSynchronizationContext());
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // An exception the app does not catch on the main thread ends it, as on Android.
                    Console.Out.Flush();
                    Console.Error.WriteLine("app crashed: " + e);
                    Environment.Exit(1);
                }
            }
        }

        class MainThreadSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                Looper.Post(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread) { d(state); } else { Looper.Send(() => d(state)); }
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }

        /// <summary>
        /// Counts the HTTP requests in flight through the events HttpClient reports.
        /// </summary>
        class HttpRequestObserver : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                {
                    listener.Subscribe(this);
                }
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                {
                    Interlocked.Increment(ref _requestsInFlight);
                }
                else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                {
                    Interlocked.Decrement(ref _requestsInFlight);
                    Touch();
                }
            }

            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }
    }
}
