using System;
using System.Diagnostics;
using System.Linq;
using ZENMETRA.Common.Utils.Extensions;
using ZENMETRA.Common.Types.Patterns;
using ZENMETRA.Monitoring.Interfaces;
using ZENMETRA.Monitoring.Process.Consumer;
using ZENMETRA.Monitoring.Process.Producer;
using ZENMETRA.Monitoring.Types;
using static ZENMETRA.Monitoring.Resource.MonitoringResources;
using ZENMETRA.Common.Utils.Diagnostics.Tracing;
using ZENMETRA.Monitoring.Resource;

namespace ZENMETRA.Monitoring.Process
{
    /// <summary>
    /// Single process-wide monitor that owns one producer and an optional consumer; start, stop and
    /// provider changes are serialized on MonitorLocker.
    /// </summary>
    public class NProcessMonitor : NSingleton<NProcessMonitor>
    {
        NProcessMonitorConsumer consumer;
        NProcessMonitorProducer producer;
        Exception fStartStopError = null;
        bool started = false;
        private readonly object MonitorLocker = new object();

        public NProcessMonitor() : base() { }

        /// <summary>
        /// The unlocked IsStarted check skips the lock when already running; started is checked
        /// again under the lock so two concurrent starts create only one producer.
        /// </summary>
        void Internal_Start(INInfoProvider[] infoProviders, INInfoConsumer[] processInfoConsumers, double refreshInterval)
        {
            if (!IsStarted())
            {
                lock (MonitorLocker)
                {
                    if (!started)
                    {
                        try
                        {
                            // Null entries are dropped first, so an array holding only nulls is
                            // rejected the same as an empty one.
                            if (infoProviders.NotAssigned()) throw new ArgumentNullException(nameof(infoProviders));
                            infoProviders = infoProviders.Where(ip => ip.Assigned()).ToArray();
                            if (infoProviders.IsNullOrEmpty()) throw new Exception(AtLeastOneInfoProviderMustBeSupplied.Translate().Value);

                            // Start consumer, which will be notified by producer
                            if (!processInfoConsumers.IsNullOrEmpty())
                            {
                                // The consumer starts before the producer, which receives it, so
                                // the first readings have somewhere to go; with no consumers it
                                // stays null.
                                consumer = new NProcessMonitorConsumer(processInfoConsumers);
                                consumer.Start();
                            }

                            // Intervals below one second, including zero and negatives, are raised
                            // to one second.
                            if (refreshInterval < 1)
                                refreshInterval = 1;

                            // Start producer
                            producer = new NProcessMonitorProducer(this, consumer, infoProviders) { RefreshIntervalInSecs = refreshInterval };
                            producer.Start();

                            started = true;
                        }
                        catch (Exception ex)
                        {
                            // Start never throws: a failure is kept in StartStopError and traced,
                            // and started stays false.
                            fStartStopError = ex;
                            NTrace.Instance().Error(ex);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// doCancel is passed to the consumer only; the producer is stopped the same way for Stop
        /// and Abort.
        /// </summary>
        void Internal_StopAbort(bool doCancel)
        {
            if (IsStarted())
            {
                lock (MonitorLocker)
                {
                    if (started)
                    {
                        try
                        {
                            NTrace.Instance().Info(StoppingProcessMonitor.Translate());
                            NTrace.Instance().Info(StoppingCounterCollections.Translate());
                            producer.Stop();
                            NTrace.Instance().Info(CounterCollectionsStopped.Translate());
                            if (consumer.Assigned()) consumer.Stop(doCancel);
                            // If stopping throws, started stays true while the finally block still
                            // disposes and clears the producer and consumer.
                            started = false;
                        }
                        catch (Exception ex)
                        {
                            fStartStopError = ex;
                            NTrace.Instance().Error(ex);
                        }
                        finally
                        {
                            producer.Dispose(); producer = null;
                            if (consumer.Assigned()) { consumer.Dispose(); consumer = null; }
                            NTrace.Instance().Info(ProcessMonitorStopped.Translate());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calls made while the monitor is not started are ignored silently.
        /// </summary>
        public void AddOrUpdateInfoProvider(INInfoProvider infoProvider)
        {
            if (IsStarted())
            {
                lock (MonitorLocker)
                {
                    if (started)
                        producer.AddOrUpdateInfoProvider(infoProvider);
                }
            }
        }

        public void RemoveInfoProvidersByPID(int processID)
        {
            if (IsStarted())
            {
                lock (MonitorLocker)
                {
                    if (started)
                        producer.RemoveInfoProvidersByPID(processID);
                }
            }
        }

        public void RemoveInfoProviderByPID(int processID, Type infoProviderType)
        {
            if (IsStarted())
            {
                lock (MonitorLocker)
                {
                    if (started)
                        producer.RemoveInfoProviderByPID(processID, infoProviderType);
                }
            }
        }
        
        /// <summary>
        /// Read without the lock; returns null when no producer exists, before start or after stop.
        /// </summary>
        public NInfoItem[] LastCounterInfo => !producer.Assigned() ? null : producer.LastProducedInfo();

        public Exception StartStopError
        {
            get
            {
                lock (MonitorLocker)
                {
                    return fStartStopError;
                }
            }
        }

        public bool IsStarted()
        {
            lock (MonitorLocker)
            {
                return started;
            }
        }

        public void Start(INInfoProvider[] infoProviders, INInfoConsumer[] processInfoConsumers = null, double RefreshIntervalInSecs = 1)
        {
            Internal_Start(infoProviders, processInfoConsumers, RefreshIntervalInSecs);
        }
        
        public void Stop()
        {
            Internal_StopAbort(false);
        }

        public void Abort()
        {
            Internal_StopAbort(true);
        }
    }
}
