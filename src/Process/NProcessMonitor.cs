using System;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using ZENMETRA.Common.Types.Patterns;
using ZENMETRA.Common.Utils.Diagnostics.Tracing;
using ZENMETRA.Monitoring.Process.Consumer;
using ZENMETRA.Monitoring.Process.Producer;
using ZENMETRA.Monitoring.Resource;
using ZENMETRA.Monitoring.Interfaces;
using ZENMETRA.Monitoring.Types;
using ZENMETRA.Common.Utils.Extensions;

namespace ZENMETRA.Monitoring.Process
{
    /// <summary>
    /// MonitorProcessor sinifi icin base class.
    /// Abstract Factory patterni ile dinamik olarak olusturularak donen
    /// MonitorProcessorDefault instance abstract'tan gelir. Bu class
    /// gelistirmeci tarafindan elle de instance'i uretilebilir. Kullanici
    /// tarafindan uyarlari yapildiktan sonra abstract class'in kullanimi
    /// gerekli methodlarla vs tanitilmali. Icereden locking ve instance'in hazir
    /// olup olmamasi kontrolu ile intitialize edildi.
    /// </summary>
    public class NProcessMonitor : NSingleton<NProcessMonitor>
    {
        /// <summary>
        /// One lock guards started, producer, consumer and fStartStopError. Every method that
        /// changes them takes it.
        /// </summary>
        private object MonitorLocker = new Object();

        public NProcessMonitor() { }

        private NProcessMonitorConsumer consumer; //varsa gonderilen consumer'in.
        private NProcessMonitorProducer producer; //producer
        private Exception fStartStopError;
        private bool started;

        /// <summary>
        /// Gelen information'larin instantiate edildigi, degerlerinin temsili icin ilgili method'larin tetiklendigi producerThread
        /// burada baslatilmaktadir. Consume eden Thread var ise, ona her producerThread'in calismasi sonucunda varan informationlarin
        /// ulastirilmasi icin burada baslatilir. Consum eden thread verilmemis ise (ki bu pek olası değildir) producer
        /// sadece local bellekteki degerleri kendi icerisinde yazarak dolas
        /// </summary>
        private void Internal_Start(INInfoProvider[] infoProviders, INInfoConsumer[] processInfoConsumers, double refreshInterval)
        {
            // A cheap pre-check. started is tested again under the lock, because another thread
            // may have started the monitor in between.
            if (!IsStarted())
            {
                bool lockTaken = false;
                try
                {
                    // The ref flag lets the finally block release the lock only if it was actually
                    // taken.
                    System.Threading.Monitor.Enter(MonitorLocker, ref lockTaken);
                    if (!started)
                    {
                        // Failures are not rethrown. Start returns normally with started still
                        // false, so callers must check IsStarted or StartStopError.
                        try
                        {
                            if (infoProviders.NotAssigned())
                            {
                                throw new ArgumentNullException("processInfoProvider");
                            }
                            // Null entries are dropped. A list of only nulls then fails the empty
                            // check below.
                            infoProviders = infoProviders
                                .Where(ip => ip.Assigned()).ToArray();

                            if (infoProviders.IsNullOrEmpty())
                            {
                                throw new Exception(MonitoringResources.AtLeastOneInfoProviderMustBeSupplied.Translate().Value);
                            }


                            // The consumer is optional and is started before the producer, so it
                            // is running before any output arrives. The producer gets null when no
                            // consumers are given.
                            if (!processInfoConsumers.IsNullOrEmpty())
                            {
                                consumer = new NProcessMonitorConsumer(processInfoConsumers);
                                consumer.Start();
                            }

                            // Intervals under one second are raised to one, so 0.5 becomes 1.
                            if (refreshInterval < 1)
                            {
                                refreshInterval = 1;
                            }

                            producer = new NProcessMonitorProducer(this, consumer, infoProviders);
                            producer.RefreshIntervalInSecs = refreshInterval;
                            producer.Start();
                            // Set only after the producer has started. A throw anywhere above
                            // leaves the monitor stopped.
                            started = true;
                        }
                        catch (Exception e)
                        {
                            // Holds the latest start or stop failure. A later successful call does
                            // not clear it.
                            fStartStopError = e;
                            NTrace.Instance().Error(e);
                            // A consumer started before the failure is stopped, so its worker
                            // does not outlive the failed start.
                            if (consumer.Assigned())
                            {
                                consumer.Stop(true);
                                consumer.Dispose();
                                consumer = null;
                            }
                        }
                    }
                }
                finally
                {
                    if (lockTaken)
                        System.Threading.Monitor.Exit(MonitorLocker);
                }
            }
        }

        /// <summary>
        /// doCancel goes only to the consumer: Stop passes false and Abort passes true.
        /// </summary>
        private void Internal_StopAbort(bool doCancel)
        {
            if (IsStarted())
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(MonitorLocker, ref lockTaken);
                    if (started)
                    {
                        try
                        {
                            NTrace.Instance().Info(MonitoringResources.StoppingProcessMonitor.Translate());

                            NTrace.Instance().Info(MonitoringResources.StoppingCounterCollections.Translate());
                            // The producer stops first so nothing new reaches the consumer while
                            // it is shutting down.
                            producer.Stop();
                            NTrace.Instance().Info(MonitoringResources.CounterCollectionsStopped.Translate());

                            if (consumer.Assigned())
                            {
                                consumer.Stop(doCancel);
                            }

                            started = false;
                        }
                        catch (Exception e)
                        {
                            fStartStopError = e;
                            NTrace.Instance().Error(e);
                        }
                        finally
                        {
                            // Runs even when stopping threw, so producer and consumer are always
                            // disposed and cleared here.
                            producer.Dispose();
                            producer = null;

                            if (consumer.Assigned())
                            {
                                consumer.Dispose();
                                consumer = null;
                            }

                            NTrace.Instance().Info(MonitoringResources.ProcessMonitorStopped.Translate());
                        }
                    }
                }
                finally
                {
                    if (lockTaken)
                        System.Threading.Monitor.Exit(MonitorLocker);
                }
            }
        }

        /// <summary>
        /// Halihazirda eklenmis olan NMonitorInfoProviderBase instance'lerine
        /// disaridan eklenen bu instance'i ekle/update et.
        /// </summary>
        public void AddOrUpdateInfoProvider(INInfoProvider infoProvider)
        {
            // Does nothing when the monitor is not started; the provider is not kept for a later
            // Start.
            if (IsStarted())
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(MonitorLocker, ref lockTaken);
                    if (started)
                    {
                        producer.AddOrUpdateInfoProvider(infoProvider);
                    }
                }
                finally
                {
                    if (lockTaken)
                        System.Threading.Monitor.Exit(MonitorLocker);
                }
            }
        }
        /// <summary>
        /// Eklenmis olan NMonitorInfoProviderBase instance'lerinden
        /// processID degerine gore olanlari istisnasiz siler.
        /// </summary>
        public void RemoveInfoProvidersByPID(int processID)
        {
            if (IsStarted())
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(MonitorLocker, ref lockTaken);
                    if (started)
                    {
                        // Removes every provider for this PID, whatever its type.
                        producer.RemoveInfoProvidersByPID(processID);
                    }
                }
                finally
                {
                    if (lockTaken)
                        System.Threading.Monitor.Exit(MonitorLocker);
                }
            }
        }

        /// <summary>
        /// Eklenmis olan NMonitorInfoProviderBase instance'lerinden
        /// PID degerine gore olanlari istisnasiz siler.
        /// </summary>
        public void RemoveInfoProviderByPID(int processID, Type infoProviderType)
        {
            if (IsStarted())
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(MonitorLocker, ref lockTaken);
                    if (started)
                    {
                        // Removes only the providers for this PID that are of infoProviderType.
                        producer.RemoveInfoProviderByPID(processID, infoProviderType);
                    }
                }
                finally
                {
                    if (lockTaken)
                        System.Threading.Monitor.Exit(MonitorLocker);
                }
            }
        }

        /// <summary>
        /// Producer Thread tarafında tüm DegreeOfTransformationScan cagirildiktan sonra olusan son bilgilendirme.
        /// Eger halihazirda baska bir thread burdaki degeri okuyorsa, okudktan sonra Reset ettirilerek
        /// bir sonraki bilgi instance'inin holder'i yeni instance'in gelmesine kadar bekletilir.
        /// </summary>
        public NInfoItem[] LastCounterInfo
        {
            get
            {
                // Null whenever no producer exists, that is, before a successful Start or after
                // Stop. Read once, since Stop may clear the field meanwhile.
                var lastProducer = producer;
                if (lastProducer.NotAssigned())
                {
                    return null;
                }
                return lastProducer.LastProducedInfo();
            }
        }

        /// <summary>
        /// Start/Stop edilirken uretilen Exception burada gosterilir (yada uretilmis ise)
        /// SelfDebugger varsa debug edebilmek icin
        /// </summary>
        public Exception StartStopError
        {
            get
            {
                bool lockTaken = false;
                Exception result;
                try
                {
                    // Read under the lock so the value is not read while a start or stop is
                    // replacing it.
                    System.Threading.Monitor.Enter(MonitorLocker, ref lockTaken);
                    result = fStartStopError;
                }
                finally
                {
                    if (lockTaken)
                        System.Threading.Monitor.Exit(MonitorLocker);
                }
                return result;
            }
        }

        /// <summary>
        /// Halihazirda monitor baslatilmis mi?
        /// </summary>
        public bool IsStarted()
        {
            bool lockTaken = false;
            bool result;
            try
            {
                System.Threading.Monitor.Enter(MonitorLocker, ref lockTaken);
                result = started;
            }
            finally
            {
                if (lockTaken)
                    System.Threading.Monitor.Exit(MonitorLocker);
            }
            return result;
        }

        /// <summary>
        /// Monitor icin start'dir.
        /// </summary>
        public void Start(INInfoProvider[] infoProviders, INInfoConsumer[] processInfoConsumers = null,
            double RefreshIntervalInSecs = 1)
        {
            // The interval defaults to one second and consumers are optional. Without consumers,
            // results are only available through LastCounterInfo.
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
