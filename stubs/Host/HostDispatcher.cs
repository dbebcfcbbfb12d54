// Phone stand-in: the phone's UI thread. Every UI change and every awaited continuation of the app
// runs on this one thread, as it does on the phone.
using System.Collections.Concurrent;
using Microsoft.Maui.Dispatching;

namespace Host;

public sealed class HostDispatcher : IDispatcher, IDispatcherProvider
{
    private readonly BlockingCollection<Action> queue = new();
    private readonly Thread thread;

    public HostDispatcher()
    {
        thread = new Thread(Run) { IsBackground = true, Name = "UI" };
        thread.Start();
    }

    public bool IsDispatchRequired => Thread.CurrentThread != thread;

    /// <summary>
    /// Returns this dispatcher on any thread, unlike MAUI's provider, which gives null on a thread
    /// without a dispatcher.
    /// </summary>
    public IDispatcher GetForCurrentThread() => this;

    public bool Dispatch(Action action)
    {
        queue.Add(action);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Task.Delay(delay).ContinueWith(_ => Dispatch(action));
        return true;
    }

    public IDispatcherTimer CreateTimer() => new Timer(this);

    /// <summary>
    /// Runs the function on the UI thread and waits for it (and for the task it returns).
    /// </summary>
    public T Invoke<T>(Func<T> function)
    {
        if (!IsDispatchRequired) return function();
        var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        Dispatch(() =>
        {
            try { done.SetResult(function()); }
            catch (Exception e) { done.SetException(e); }
        });
        return done.Task.GetAwaiter().GetResult();
    }

    public void Invoke(Action action) => Invoke(() => { action(); return 0; });

    private void Run()
    {
        SynchronizationContext.SetSynchronizationContext(new Context(this));
        foreach (var action in queue.GetConsumingEnumerable())
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                // An exception from a queued action is only written to the error console and the
                // loop goes on, unlike Android, where an uncaught exception on the UI thread ends
                // the app.
                Console.Error.WriteLine($"[UI thread] {e.GetType().Name}: {e.Message}");
            }
        }
    }

    private sealed class Context(HostDispatcher dispatcher) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => dispatcher.Dispatch(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => dispatcher.Invoke(() => d(state));

        public override SynchronizationContext CreateCopy() => this;
    }

    private sealed class Timer(HostDispatcher dispatcher) : IDispatcherTimer
    {
        private System.Threading.Timer timer;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => timer != null;
        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            timer = new System.Threading.Timer(_ => dispatcher.Dispatch(() =>
            {
                if (!IsRepeating) Stop();
                Tick?.Invoke(this, EventArgs.Empty);
            }), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }
    }
}
