using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZENMETRA.Monitoring.Process.Scheduler
{
    /// <summary>
    /// Runs every queued task on its own new background thread rather than the thread pool.
    /// </summary>
    public class NProcessMonitorScheduler : TaskScheduler
    {
        public NProcessMonitorScheduler() : base()
        {
            // New threads default to the lowest priority so monitoring yields to other work;
            // Priority can be changed before tasks are queued.
            Priority = ThreadPriority.Lowest;
        }

        protected override IEnumerable<Task> GetScheduledTasks() => Enumerable.Empty<Task>();

        protected override void QueueTask(Task task)
        {
            var thread = new Thread(() => TryExecuteTask(task)) { IsBackground = true, Priority = Priority};
            thread.TrySetApartmentState(ApartmentState.MTA);
            thread.Start();
        }

        /// <summary>
        /// Inline execution is always allowed, so a waiting caller may run the task on its own
        /// thread.
        /// </summary>
        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            return TryExecuteTask(task);
        }

        public override int MaximumConcurrencyLevel => 1;

        public ThreadPriority Priority { get; set; }
    }
}
