// Stand-in for the maker's ZENMETRA.Common library, which can't be had: the periodic task and its
// cancellation, as the producer uses them.
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZENMETRA.Common.Utils.Extensions
{
    public static class TaskLibExtensions
    {
        /// <summary>
        /// Runs action every period, the first time one period after the start, until the token
        /// is cancelled.
        /// </summary>
        public static Task PeriodicTask(Action action, TimeSpan period, CancellationToken cancellationToken, TaskScheduler scheduler)
        {
            return Task.Factory.StartNew(() =>
            {
                while (!cancellationToken.WaitHandle.WaitOne(period))
                    action();
            }, cancellationToken, TaskCreationOptions.LongRunning, scheduler);
        }

        /// <summary>
        /// Cancels the tasks, waits for them and calls onSuccess, or onError with what they threw.
        /// </summary>
        public static void HandleTaskCancellation(this Task[] tasks, CancellationTokenSource tokenSource, Action onSuccess, Action<Exception> onError)
        {
            try
            {
                tokenSource.Cancel();
                Task.WaitAll(tasks);
            }
            catch (AggregateException ex) when (ex.InnerExceptions.All(inner => inner is OperationCanceledException))
            {
            }
            catch (Exception ex)
            {
                onError(ex);
                return;
            }
            onSuccess();
        }
    }
}
