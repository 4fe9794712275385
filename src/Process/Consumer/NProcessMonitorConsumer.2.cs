using System;
using System.Linq;
using System.Threading.Tasks;
using ZENMETRA.Common.Types.Patterns;
using ZENMETRA.Common.Utils.Diagnostics.Tracing;
using ZENMETRA.Common.Utils.Extensions;
using ZENMETRA.Monitoring.Interfaces;
using ZENMETRA.Monitoring.Process.Scheduler;
using ZENMETRA.Monitoring.Resource;
using ZENMETRA.Monitoring.Types;

namespace ZENMETRA.Monitoring.Process.Consumer
{
    /// <summary>
    /// Delivers each reading round to every registered INInfoConsumer from a single low-priority
    /// worker.
    /// </summary>
    internal class NProcessMonitorConsumer : NConsumer<ProcessQueueItem, NInfoItem[]>
    {
        private INInfoConsumer[] Providers;

        public NProcessMonitorConsumer(INInfoConsumer[] providers)
        {
            if (providers.IsNullOrEmpty<INInfoConsumer>())
                throw new ArgumentNullException("providers");
            Providers = providers;
        }

        protected override int NumberOfWorkers()
        {
            // A single worker keeps rounds in the order they were queued.
            return 1;
        }

        protected override TaskScheduler GetTaskScheduler()
        {
            return (TaskScheduler)new NProcessMonitorScheduler()
            {
                Priority = System.Threading.ThreadPriority.Lowest
            };
        }

        protected override void ItemActionExecute(NInfoItem[] data)
        {
            // One consumer's failure is traced and does not stop delivery to the others.
            foreach (INInfoConsumer provider in this.Providers.ToList<INInfoConsumer>())
            {
                try
                {
                    provider.ConsumeProcessInfo(data);
                 }
                catch (Exception ex)
                {
                    // Thread aborts are expected during shutdown and are not traced as errors.
                    if (!ex.ActualExceptionIs<System.Threading.ThreadAbortException>())
                        NSingleton<NTrace>.Instance().Error(ex, false);
                }
            }
        }

        protected override void BeforeStart()
        {
            NSingleton<NTrace>.Instance().Info(Translator.Translate(MonitoringResources.StartingConsumerClasses, true), false);
        }

        protected override void AfterStart()
        {
            NSingleton<NTrace>.Instance().Info(Translator.Translate(MonitoringResources.ConsumerClassesStarted, true), false);
        }

        protected override void BeforeStoppingQueue()
        {
            NSingleton<NTrace>.Instance().Info(Translator.Translate(MonitoringResources.StoppingCollections, true), false);
        }

        protected override void AfterStopQueuing()
        {
            NSingleton<NTrace>.Instance().Info(Translator.Translate(MonitoringResources.CollectionsStopped, true), false);
        }

        protected override System.Lazy<string> SuccessfullyClosedTasksMsg()
        {
            return Translator.Translate(MonitoringResources.SuccessfullyClosedConsumerTasks, true);
        }

        protected override System.Lazy<string> UnknownExOccuredClosingTasksMsg()
        {
            return Translator.Translate(MonitoringResources.UnknownErrWhileClosingConsumerTasks, true);
        }

        public void AddItems(NInfoItem[] items)
        {
            this.QueueData(items, new System.Threading.CancellationToken?(), (Action<Task<object>>)null);
        }
    }
}
