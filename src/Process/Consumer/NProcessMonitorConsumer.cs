/*
 * Takes batches of NInfoItem records through AddItems, puts them on the queue of the NConsumer
 * base, and later passes each batch to every INInfoConsumer given at construction. The overrides
 * ask the base for one worker and a scheduler running at the lowest thread priority. The start and
 * stop hooks only write translated status messages to the trace. A failure in one consumer is
 * traced and does not stop the batch from reaching the others.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZENMETRA.Common.Types.Patterns;
using ZENMETRA.Monitoring.Interfaces;
using ZENMETRA.Monitoring.Process.Scheduler;
using ZENMETRA.Monitoring.Resource;
using ZENMETRA.Monitoring.Types;
using ZENMETRA.Common.Utils.Extensions;


namespace ZENMETRA.Monitoring.Process.Consumer
{
    internal class NProcessMonitorConsumer : NConsumer<ProcessQueueItem,NInfoItem[]>
    {
        /// <summary>
        /// Fixed at construction and holds at least one entry, since the constructor rejects empty
        /// input.
        /// </summary>
        INInfoConsumer[] Consumers;
        
        
        public NProcessMonitorConsumer(INInfoConsumer[] consumers)
        {
            // An empty array is rejected with the same ArgumentNullException as a null one.
            if (consumers.IsNullOrEmpty())
            {
                throw new ArgumentNullException("consumers");
            }
            this.Consumers = consumers;
        }


        protected override int NumberOfWorkers()
        {
            return 1;
        }


        protected override TaskScheduler GetTaskScheduler()
        {
            // A new scheduler instance is built on each call, and its lowest priority lets
            // monitoring work yield CPU to normal application threads.
            return new NProcessMonitorScheduler(){Priority = ThreadPriority.Lowest};
        }


        protected override void ItemActionExecute(NInfoItem[] data)
        {
            // Each consumer has its own try block, so one failing consumer does not keep the rest
            // from getting the batch.
            foreach (var consumer in Consumers.ToList())
            {
                try
                {
                    consumer.ConsumeProcessInfo(data);
                }
                catch (Exception e)
                {
                    // Thread aborts are swallowed without tracing, while any other exception is
                    // logged and then dropped.
                    if (!e.ActualExceptionIs<ThreadAbortException>())
                    {
                        Common.Utils.Diagnostics.Tracing.NTrace.Instance().Error(e);
                    }
                }
            }
        }


        protected override void BeforeStart()
        {
            Common.Utils.Diagnostics.Tracing.NTrace.Instance().Info(Translator.Translate(MonitoringResources.StartingConsumerClasses));
        }


        protected override void AfterStart()
        {
            Common.Utils.Diagnostics.Tracing.NTrace.Instance().Info(Translator.Translate(MonitoringResources.ConsumerClassesStarted));
        }


        protected override void BeforeStoppingQueue()
        {
            Common.Utils.Diagnostics.Tracing.NTrace.Instance().Info(Translator.Translate(MonitoringResources.StoppingCollections));
        }


        protected override void AfterStopQueuing()
        {
            Common.Utils.Diagnostics.Tracing.NTrace.Instance().Info(Translator.Translate(MonitoringResources.CollectionsStopped));
        }


        protected override Lazy<string> SuccessfullyClosedTasksMsg()
        {
            return Translator.Translate(MonitoringResources.SuccessfullyClosedConsumerTasks);           
        }


        protected override Lazy<string> UnknownExOccuredClosingTasksMsg()
        {
            return Translator.Translate(MonitoringResources.UnknownErrWhileClosingConsumerTasks);          
        }


        /// <summary>
        /// Only queues the batch, and consumers receive it afterwards through ItemActionExecute.
        /// </summary>
        public void AddItems(NInfoItem[] items)
        {
            QueueData(items);
        }
    }
}
