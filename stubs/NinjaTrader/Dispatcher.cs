// Stand-in for the NinjaTrader 8 host's WPF application: Application.Current.Dispatcher runs queued work on one host thread.
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; } = new Application();

        public Threading.Dispatcher Dispatcher { get; } = new Threading.Dispatcher();
    }
}

namespace System.Windows.Threading
{
    public sealed class Dispatcher
    {
        private readonly BlockingCollection<DispatcherOperation> queue = new BlockingCollection<DispatcherOperation>();
        private readonly Thread thread;

        internal Dispatcher()
        {
            // Unlike WPF, whose dispatcher pumps window messages on the thread that created it,
            // this stub drains a plain queue in arrival order on its own background thread, which
            // ends with the process.
            thread = new Thread(() =>
            {
                foreach (DispatcherOperation operation in queue.GetConsumingEnumerable())
                    operation.Run();
            }) { IsBackground = true, Name = "NinjaTrader host" };
            thread.Start();
        }

        public bool CheckAccess()
        {
            return Thread.CurrentThread == thread;
        }

        public void Invoke(Action action)
        {
            if (CheckAccess())
                action();
            else
                InvokeAsync(action).GetAwaiter().GetResult();
        }

        public DispatcherOperation InvokeAsync(Action action)
        {
            var operation = new DispatcherOperation(action);
            queue.Add(operation);
            return operation;
        }
    }

    public sealed class DispatcherOperation
    {
        private readonly Action action;
        private readonly TaskCompletionSource<object> done = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);

        internal DispatcherOperation(Action action)
        {
            this.action = action;
        }

        public Task Task => done.Task;

        public TaskAwaiter GetAwaiter()
        {
            return Task.GetAwaiter();
        }

        internal void Run()
        {
            try
            {
                action();
                done.SetResult(null);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("NinjaTrader host: dispatcher work failed: " + ex);
                done.SetException(ex);
            }
        }
    }
}
