// Stand-in for the maker's ZENMETRA.Common library, which can't be had: a queue of payloads worked
// off in order by NumberOfWorkers() workers on the scheduler that the subclass gives.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZENMETRA.Common.Utils.Diagnostics.Tracing;

namespace ZENMETRA.Common.Types.Patterns
{
    /// <summary>
    /// One queued payload, with the token that may skip it and the task that ends when it is done.
    /// </summary>
    public class NConsumerItem<TData>
    {
        public TData Data { get; set; }

        public CancellationToken? CancellationToken { get; set; }

        public TaskCompletionSource<object> Completion { get; } = new TaskCompletionSource<object>();
    }

    public abstract class NConsumer<TItem, TData> : IDisposable where TItem : NConsumerItem<TData>, new()
    {
        private BlockingCollection<TItem> queue;
        private Task[] workers;

        protected abstract int NumberOfWorkers();

        protected abstract TaskScheduler GetTaskScheduler();

        protected abstract void ItemActionExecute(TData data);

        protected abstract void BeforeStart();

        protected abstract void AfterStart();

        protected abstract void BeforeStoppingQueue();

        protected abstract void AfterStopQueuing();

        protected abstract Lazy<string> SuccessfullyClosedTasksMsg();

        protected abstract Lazy<string> UnknownExOccuredClosingTasksMsg();

        public void Start()
        {
            if (workers != null)
                return;
            BeforeStart();
            queue = new BlockingCollection<TItem>();
            var scheduler = GetTaskScheduler();
            workers = Enumerable.Range(0, NumberOfWorkers())
                .Select(i => Task.Factory.StartNew(Work, CancellationToken.None, TaskCreationOptions.LongRunning, scheduler))
                .ToArray();
            AfterStart();
        }

        /// <summary>
        /// Queues a payload; onDone gets the item's task once it has run, failed or been skipped.
        /// </summary>
        protected void QueueData(TData data, CancellationToken? cancellationToken = null, Action<Task<object>> onDone = null)
        {
            var item = new TItem { Data = data, CancellationToken = cancellationToken };
            if (onDone != null)
                item.Completion.Task.ContinueWith(onDone);
            queue.Add(item);
        }

        private void Work()
        {
            foreach (var item in queue.GetConsumingEnumerable())
            {
                if (item.CancellationToken?.IsCancellationRequested == true)
                {
                    item.Completion.TrySetCanceled();
                    continue;
                }
                try
                {
                    ItemActionExecute(item.Data);
                    item.Completion.TrySetResult(null);
                }
                catch (Exception ex)
                {
                    item.Completion.TrySetException(ex);
                }
            }
        }

        /// <summary>
        /// Takes no new items and waits for the workers; they finish what is queued, unless
        /// doCancel drops it.
        /// </summary>
        public void Stop(bool doCancel)
        {
            if (workers == null)
                return;
            BeforeStoppingQueue();
            queue.CompleteAdding();
            if (doCancel)
                while (queue.TryTake(out TItem item))
                    item.Completion.TrySetCanceled();
            try
            {
                Task.WaitAll(workers);
                NTrace.Instance().Info(SuccessfullyClosedTasksMsg());
            }
            catch (Exception ex)
            {
                NTrace.Instance().Error(UnknownExOccuredClosingTasksMsg(), ex);
            }
            workers = null;
            AfterStopQueuing();
        }

        public void Dispose()
        {
            Stop(false);
        }
    }
}
