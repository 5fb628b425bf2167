// Part of the phone stand-in: the phone's main (UI) thread. Everything the app does on the main
// thread is queued here and run one item at a time, with a SynchronizationContext so that an
// awaited call comes back to this thread, as on a phone.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Phone
{
    public class UiThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly ConcurrentQueue<Exception> errors = new ConcurrentQueue<Exception>();
        readonly Thread thread;
        readonly Background background = new Background();
        int busy;
        int requests;
        long lastDone;

        public UiThread()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "phone-ui" };
            thread.Start();
            DiagnosticListener.AllListeners.Subscribe(new Network(this));
        }

        public bool IsCurrent => Thread.CurrentThread == thread;

        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

        public void Enqueue(Action action)
        {
            Interlocked.Increment(ref busy);
            queue.Add(action);
        }

        /// <summary>Runs the function on the main thread and waits for its result.</summary>
        public T Invoke<T>(Func<T> func)
        {
            if (IsCurrent)
                return func();
            var done = new TaskCompletionSource<T>();
            Enqueue(() =>
            {
                try { done.SetResult(func()); }
                catch (Exception ex) { done.SetException(ex); }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        public void Invoke(Action action) => Invoke(() => { action(); return true; });

        /// <summary>
        /// Waits until the main thread has had nothing to do for a short while (an animation's
        /// frames keep it busy until the animation ends), no call to the server is under way, no task
        /// the main thread started is running and no background work waits for a thread; then
        /// throws what the main thread threw meanwhile, as a phone's app would crash on it.
        /// </summary>
        public void WaitIdle(int quietMillis = 150, int timeoutMillis = 20000)
        {
            var start = DateTime.UtcNow;
            var quietSince = DateTime.UtcNow;
            while ((DateTime.UtcNow - start).TotalMilliseconds < timeoutMillis)
            {
                var done = new DateTime(Volatile.Read(ref lastDone), DateTimeKind.Utc);
                if (done > quietSince)
                    quietSince = done;
                if (Volatile.Read(ref busy) > 0 || Volatile.Read(ref requests) > 0 || Volatile.Read(ref background.running) > 0 || ThreadPool.PendingWorkItemCount > 0)
                    quietSince = DateTime.UtcNow;
                else if ((DateTime.UtcNow - quietSince).TotalMilliseconds >= quietMillis)
                    break;
                Thread.Sleep(10);
            }
            var thrown = new List<Exception>();
            while (errors.TryDequeue(out var ex))
                thrown.Add(ex);
            if (thrown.Count > 0)
                throw new AggregateException("the phone's main thread threw", thrown);
        }

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                var run = new Task(action);
                run.RunSynchronously(background);
                if (run.IsFaulted)
                {
                    Console.WriteLine("[phone] " + run.Exception.InnerException);
                    errors.Enqueue(run.Exception.InnerException);
                }
                Volatile.Write(ref lastDone, DateTime.UtcNow.Ticks);
                Interlocked.Decrement(ref busy);
            }
        }

        /// <summary>
        /// The main thread's work runs under this scheduler, so a task the app starts from it
        /// (new Task(...).Start(), as KaiDanView builds its tiles) runs on the thread pool and is
        /// counted until it is done.
        /// </summary>
        sealed class Background : TaskScheduler
        {
            public int running;

            protected override void QueueTask(Task task)
            {
                Interlocked.Increment(ref running);
                ThreadPool.UnsafeQueueUserWorkItem(_ =>
                {
                    try { TryExecuteTask(task); }
                    finally { Interlocked.Decrement(ref running); }
                }, null);
            }

            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) => TryExecuteTask(task);

            protected override IEnumerable<Task> GetScheduledTasks() => null;
        }

        /// <summary>The phone's network: counts the HTTP calls under way, as HttpClient reports them.</summary>
        sealed class Network : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            readonly UiThread ui;

            public Network(UiThread ui) { this.ui = ui; }

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(this, name => name.StartsWith("System.Net.Http.HttpRequestOut"));
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key.EndsWith(".Start"))
                    Interlocked.Increment(ref ui.requests);
                else if (e.Key.EndsWith(".Stop"))
                {
                    Volatile.Write(ref ui.lastDone, DateTime.UtcNow.Ticks);
                    Interlocked.Decrement(ref ui.requests);
                }
            }

            public void OnCompleted() { }

            public void OnError(Exception error) { }
        }
    }
}
