/*
 * Task scheduler that runs every queued task on a new background thread at Priority, Lowest by
 * default, instead of a pooled thread; it keeps no queue, so GetScheduledTasks reports nothing,
 * and inline execution is allowed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZENMETRA.Monitoring.Process.Scheduler
{
  public class NProcessMonitorScheduler : TaskScheduler
  {
    public ThreadPriority Priority { get; set; }
    public NProcessMonitorScheduler()
    {
      Priority = ThreadPriority.Lowest;
    }
    protected override IEnumerable<Task> GetScheduledTasks()
    {
      return Enumerable.Empty<Task>();
    }
    protected override void QueueTask(Task task)
    {
      var thread =
          new Thread(() => TryExecuteTask(task)) 
          {IsBackground = true, Priority = Priority}; // thread should die when process dies
      // The multithreaded apartment is requested before Start; failure to set it does not stop the
      // thread.
      thread.TrySetApartmentState(ApartmentState.MTA);
      thread.Start();
    }
    protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
    {
      return TryExecuteTask(task);
    }
    public override int MaximumConcurrencyLevel
    {
      get { return int.MaxValue; }
    }
  }
}
