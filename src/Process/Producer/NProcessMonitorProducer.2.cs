using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZENMETRA.Common.Types.Patterns;
using ZENMETRA.Common.Utils.Diagnostics;
using ZENMETRA.Common.Utils.Diagnostics.Counters;
using ZENMETRA.Common.Utils.Diagnostics.Tracing;
using ZENMETRA.Common.Utils.Extensions;
using ZENMETRA.Monitoring.Counters;
using ZENMETRA.Monitoring.Interfaces;
using ZENMETRA.Monitoring.Process.Consumer;
using ZENMETRA.Monitoring.Resource;
using ZENMETRA.Monitoring.Types;

namespace ZENMETRA.Monitoring.Process.Producer
{
    /// <summary>
    /// Reads performance counters for every registered provider on a periodic task and hands each
    /// round of readings to the consumer queue. The provider list, the counter list and each
    /// reading round are all guarded by providerLocker, so counters are never rebuilt while a round
    /// is reading them.
    /// </summary>
    internal class NProcessMonitorProducer : IDisposable
    {
        private NProcessMonitor fProcMon;
        private NProcessMonitorConsumer fConsumer;
        private List<NProcessMonitorProducer.PerfCounterListItem> perfCounterList = new List<NProcessMonitorProducer.PerfCounterListItem>();
        private Task periodicTask;
        private CancellationTokenSource periodicTaskCancel;
        private bool isStarted;
        /// <summary>
        /// Guards only the snapshot in fLastProducedInfo, so callers of LastProducedInfo never wait
        /// on providerLocker while a reading round runs.
        /// </summary>
        private ReaderWriterLockSlim LastProducedInfoLocker = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        private NInfoItem[] fLastProducedInfo;
        private object providerLocker = new object();
        private List<INInfoProvider> fProviders;

        /// <summary>
        /// procMon and providers are required; consumer may be null, in which case readings are
        /// only kept as the latest snapshot.
        /// </summary>
        internal NProcessMonitorProducer(NProcessMonitor procMon, NProcessMonitorConsumer consumer, 
            INInfoProvider[] providers)
        {
            if (procMon.NotAssigned())
                throw new ArgumentNullException("procMon");
            if (providers.IsNullOrEmpty<INInfoProvider>())
                throw new ArgumentNullException("provider");
            fProcMon = procMon;
            fConsumer = consumer;
            fProviders = ((IEnumerable<INInfoProvider>)providers).ToList<INInfoProvider>();
            // Default period of one second. It is read only when the timer starts, so a change
            // takes effect on the next Start.
            RefreshIntervalInSecs = 1.0;
        }

        public double RefreshIntervalInSecs { get; set; }

        /// <summary>
        /// Rebuilds the whole counter list from the current providers. A provider whose process is
        /// gone, or that yields no counters, is traced and skipped so the others still get
        /// counters. The call fails only when no provider at all produced a counter.
        /// </summary>
        private void LockFree_InitCounters()
        {
            // Old counters are disposed first, so a rebuild after adding or removing a provider
            // never leaves duplicate or orphaned counter handles.
            LockFree_DisposeCounters();
            // Iterates over a copy of the provider list.
            fProviders.ToList<INInfoProvider>().ForEach((Action<INInfoProvider>)(provider =>
            {
                try
                {
                    var runningProcess = provider.ProcessID.GetRunningProcess();
                    if (runningProcess.NotAssigned() || runningProcess.ProcessHasExited(false))
                        throw new Exception(
                            Translator.Translate(MonitoringResources.ProcessWPIDForProviderNotFound, true,
                                (object)provider.ProcessID).Value);
                    provider.InitCounters(runningProcess);
                    var counters = provider.Counters.ToList();
                    if (counters.Count == 0)
                        throw new Exception(Translator.Translate(MonitoringResources.AtLeastOneCounterTypeMustBeEnabled, true, fProviders.GetType().Name).Value);
                    counters.ForEach((Action<NCounterItem>)(counter =>
                    {
                        var perfCounter = new PerformanceCounter(counter.Category, counter.Name, counter.Instance,
                            true);
                        // The first NextValue of a rate counter has no earlier sample to compare
                        // with and returns zero. Priming it here makes the first periodic reading
                        // meaningful.
                        perfCounter.NextValue();
                        perfCounterList.Add(new NProcessMonitorProducer.PerfCounterListItem()
                        {
                            CounterItem = counter,
                            PerfCounter = perfCounter
                        });
                    }));
                }
                catch (Exception ex)
                {
                    NSingleton<NTrace>.Instance().Error(ex, false);
                }
            }));
            // An empty list would make every round produce items with no counters, so the start is
            // refused instead.
            if (perfCounterList.Count == 0)
                throw new Exception(
                    Translator.Translate(MonitoringResources.ErrorInitCounterListProdStartCancelled, true).Value);
        }
        private IEnumerable<INInfoProvider> LockFree_FindProvidersByPID(int PID)
        {
            return this.fProviders.Where<INInfoProvider>((Func<INInfoProvider, bool>)(p => p.ProcessID == PID));
        }

        private INInfoProvider LockFree_FindProviderByPID(int PID)
        {
            return this.LockFree_FindProvidersByPID(PID).FirstOrDefault<INInfoProvider>();
        }

        private NInfoItem CreateInfoItemFromProvider(INInfoProvider provider, DateTimeOffset logDateTime)
        {
            return new NInfoItem()
            {
                MachineName = provider.MachineName,
                ProcessID = provider.ProcessID,
                ProcessName = provider.ProcessName,
                ProcessIdentityName = provider.ProcessIdentityName,
                ProcessType = provider.ProcessType,
                LogDateTime = logDateTime
            };
        }

        /// <summary>
        /// For "Process" category counters, checks that the counter's instance name still matches
        /// the live process. Process instance names can shift when processes with the same name
        /// start or exit. A mismatch throws InvalidOperationException, which the caller treats as a
        /// signal to rebuild the counters.
        /// </summary>
        private string TryGetCurrentInstanceName(string currentInstName,
            NProcessMonitorProducer.PerfCounterListItem perfItem, System.Diagnostics.Process destProcess)
        {
            if (perfItem.CounterItem.Category == "Process")
            {
                // The instance name is looked up once and then reused for the remaining counters
                // in the same round.
                currentInstName = currentInstName.Assigned() ? currentInstName : destProcess.GetCounterInstanceName();
                if (perfItem.CounterItem.Instance != currentInstName) 
                    throw new InvalidOperationException();
            }

            return currentInstName;
        }

        /// <summary>
        /// One reading round. All items in the round share one timestamp so consumers can group
        /// them.
        /// </summary>
        private void LockFree_PeriodicTaskExecute(List<INInfoProvider> providers)
        {
            bool counterFound = false;
            NCounterItemValue counterValue = null;
            System.Diagnostics.Process destProcess = null;
            var currentInstName = string.Empty;
            try
            {
                List<NInfoItem> result = new List<NInfoItem>();
                DateTimeOffset logDT = DateTimeOffset.Now;
                providers.ForEach((Action<INInfoProvider>)(provider =>
                {
                    destProcess = provider.ProcessID.GetRunningProcess();
                    NInfoItem p = CreateInfoItemFromProvider(provider, logDT);
                    // Every counter in perfCounterList is read for every provider.
                    foreach (var perfCounter in perfCounterList)
                    {
                        // Reset before each read so the catch block can tell whether the failure
                        // came from reading a counter or from somewhere else.
                        counterFound = false;
                        counterValue = NCounterItemValue.CreateFromCounterItem(perfCounter.CounterItem);
                        currentInstName = TryGetCurrentInstanceName(currentInstName, perfCounter, destProcess);
                        counterValue.Value = perfCounter.PerfCounter.NextValue();
                        counterFound = true;
                        if (perfCounter.CounterItem.ResultCallback.Assigned())
                            counterValue.Value = perfCounter.CounterItem.ResultCallback(counterValue.Value);
                        if (perfCounter.CounterItem.ResultFormatCallback.Assigned())
                            counterValue.FormattedValue = perfCounter.CounterItem.ResultFormatCallback(counterValue.Value);
                        p.Counters.Add(counterValue);
                    }

                    result.Add(p);
                }));
                if (result.IsNullOrEmpty())
                    return;
                var items = result.ToArray();
                if (fConsumer.Assigned())
                    fConsumer.AddItems(items);
                // The snapshot is stored after queuing, and it holds clones. Later changes to the
                // queued items never leak into LastProducedInfo.
                setLastProducedInfo(items);
            }
            catch (InvalidOperationException ex)
            {
                // Here counterFound is true or destProcess is missing, so the failure did not come
                // from an instance-name check. It is only traced.
                if (counterFound || destProcess.NotAssigned())
                    NSingleton<NTrace>.Instance().Error(ex, false);
                else if (destProcess.ProcessHasExited(false))
                    NSingleton<NTrace>.Instance().Info(
                        Translator.Translate(MonitoringResources.OprInvalidProcessForCounterNotFound, true,
                            (object)counterValue.Category, (object)counterValue.Name, (object)counterValue.Instance),
                        (Exception)ex, false);
                else
                    LockFree_InitCounters();
            }
            catch (Exception ex)
            {
                NSingleton<NTrace>.Instance().Error(ex, false);
            }
        }

        /// <summary>
        /// The provider is always added. An existing entry with the same PID is removed only when
        /// its ProviderUID also matches, so two providers with different UIDs can share one PID.
        /// </summary>
        private void Internal_AddOrUpdateInfoProvider(INInfoProvider provider)
        {
            lock (providerLocker)
            {
                INInfoProvider existing = LockFree_FindProviderByPID(provider.ProcessID);
                if (existing.Assigned() && existing.ProviderUID.Equals(provider.ProviderUID))
                    fProviders.Remove(existing);
                fProviders.Add(provider);
                // Any change to the provider list rebuilds every counter. Failures in the rebuild
                // propagate to the caller.
                LockFree_InitCounters();
            }
        }

        private void Internal_RemoveInfoProviderByPID(int processID, Type infoProviderType)
        {
            lock (providerLocker)
            {
                // Only the first provider matching both the PID and the exact runtime type is
                // removed. Subclasses of infoProviderType do not match.
                INInfoProvider provider = LockFree_FindProvidersByPID(processID)
                    .Where(p => p.GetType().Equals(infoProviderType)).FirstOrDefault();
                if (provider.Assigned())
                {
                    fProviders.Remove(provider);
                    LockFree_InitCounters();
                }
                else
                    NSingleton<NTrace>.Instance()
                        .Error(
                            Translator.Translate(MonitoringResources.TypeInstancesWPIDNotFoundInCollection, true,
                                typeof(INInfoProvider).Name, (object)processID), (Exception)null, false);
            }
        }

        private void Internal_RemoveInfoProvidersByPID(int processID)
        {
            lock (providerLocker)
            {
                var items = LockFree_FindProvidersByPID(processID);
                if (!items.IsNullOrEmpty<INInfoProvider>())
                {
                    // The matches are copied to a list first because the query enumerates
                    // fProviders, and removing from it during that enumeration would throw.
                    items.ToList<INInfoProvider>().ForEach(ep => fProviders.Remove(ep));
                    LockFree_InitCounters();
                }
                else
                    NSingleton<NTrace>.Instance()
                        .Error(
                            Translator.Translate(MonitoringResources.TypeInstancesWPIDNotFoundInCollection, true,
                                typeof(INInfoProvider).Name, (object)processID), (Exception)null, false);
            }
        }

        private void InitCounters()
        {
            lock (providerLocker)
                LockFree_InitCounters();
        }

        private void LockFree_DisposeCounters()
        {
            perfCounterList.ToList<NProcessMonitorProducer.PerfCounterListItem>().ForEach((Action<NProcessMonitorProducer.PerfCounterListItem>)(item => item.PerfCounter.Dispose()));
            perfCounterList.Clear();
        }

        private void DisposeCounters()
        {
            lock (providerLocker)
                LockFree_DisposeCounters();
        }

        /// <summary>
        /// Cancels the periodic task and reports the outcome through the trace handlers.
        /// </summary>
        private void StopTimer()
        {
            // Nothing to stop if the timer was never started.
            if (periodicTaskCancel.NotAssigned()) return;
            var handledTasks = new[]
            {
                this.periodicTask
            };
            var monitoringTasksCancel = this.periodicTaskCancel;
            TaskLibExtensions.SuccessfullExecutionHandler successHandler = () =>
            {
                NSingleton<NTrace>.Instance()
                    .Info(Translator.Translate(MonitoringResources.MonitoringTimerStoppedSuccessfully, true), false);
            };
            TaskLibExtensions.ExceptionHandler exceptionHandler = (ex) =>
            {
                NSingleton<NTrace>.Instance().Error(
                    Translator.Translate(MonitoringResources.ErrorStoppingMonitoringTimer, true), ex, false);
            };

            TaskLibExtensions.HandleTaskCancellation(handledTasks, monitoringTasksCancel, successHandler,
                exceptionHandler);
        }

        private void StartTimer()
        {
            this.periodicTaskCancel = new CancellationTokenSource();
            NSingleton<NTrace>.Instance()
                .Info(Translator.Translate(MonitoringResources.StartingTimerForMonitoring, true), false);
            this.periodicTask = ZENMETRA.Common.Utils.Extensions.TaskLibExtensions.PeriodicTask(() =>
            {
                // Each tick holds providerLocker for the whole round, so provider changes wait
                // until the round is finished.
                lock (providerLocker)
                    LockFree_PeriodicTaskExecute(fProviders);
            }, TimeSpan.FromSeconds(RefreshIntervalInSecs), this.periodicTaskCancel.Token, TaskScheduler.Default, false);
            NSingleton<NTrace>.Instance()
                .Info(Translator.Translate(MonitoringResources.TimerStartedForMonitoring, true), false);
        }

        private void setLastProducedInfo(NInfoItem[] values)
        {
            try
            {
                this.LastProducedInfoLocker.EnterWriteLock();
                // Null or empty input clears the snapshot to null rather than storing an empty
                // array.
                this.fLastProducedInfo = !((IEnumerable<NInfoItem>)values).IsNullOrEmpty<NInfoItem>()
                    ? ((IEnumerable<NInfoItem>)values).Select<NInfoItem, NInfoItem>((
                        Func<NInfoItem, NInfoItem>)(v => (NInfoItem)v.Clone())).ToArray<NInfoItem>()
                    : (NInfoItem[])null;
            }
            finally
            {
                // Exits only if the lock was actually taken, because EnterWriteLock can throw
                // before acquiring it.
                if (this.LastProducedInfoLocker.IsWriteLockHeld)
                    this.LastProducedInfoLocker.ExitWriteLock();
            }
        }

        /// <summary>Starts monitoring</summary>
        public void Start()
        {
            if (this.isStarted)
                return;
            // InitCounters throws when no counter could be created. In that case the timer is not
            // started and isStarted stays false.
            InitCounters();
            StartTimer();
            this.isStarted = true;
        }

        /// <summary>Stops monitoring</summary>
        public void Stop()
        {
            if (!this.isStarted)
                return;
            // The timer is stopped before the counters are disposed, so no round reads a disposed
            // counter.
            this.StopTimer();
            DisposeCounters();
            this.isStarted = false;
        }

        /// <summary>
        /// Returns copies of the last produced info items
        /// </summary>
        public NInfoItem[] LastProducedInfo()
        {
            try
            {
                this.LastProducedInfoLocker.EnterReadLock();
                // Returns fresh clones on every call, or null when nothing has been produced yet.
                return !((IEnumerable<NInfoItem>)this.fLastProducedInfo).IsNullOrEmpty<NInfoItem>()
                    ? ((IEnumerable<NInfoItem>)this.fLastProducedInfo).Select<NInfoItem, NInfoItem>((
                        Func<NInfoItem, NInfoItem>)(v => (NInfoItem)v.Clone())).ToArray<NInfoItem>()
                    : (NInfoItem[])null;
            }
            finally
            {
                this.LastProducedInfoLocker.ExitReadLock();
            }
        }

        /// <summary>
        /// Adds a provider to the monitoring timer. 
        /// If a provider with the same PID and the same provider UID exists, it is replaced.
        /// </summary>
        /// <param name="provider">INInfoProvider</param>
        public void AddOrUpdateInfoProvider(INInfoProvider provider)
        {
            this.Internal_AddOrUpdateInfoProvider(provider);
        }

        /// <summary>Removes all providers from monitoring timer matching the given processID</summary>
        /// <param name="processID">Process's id which will be removed from list</param>
        public void RemoveInfoProvidersByPID(int processID)
        {
            this.Internal_RemoveInfoProvidersByPID(processID);
        }

        /// <summary>
        /// Removes an INInfoProvider from monitoring timer
        /// </summary>
        /// <param name="processID">Process's id which will be removed from list</param>
        /// <param name="infoProviderType">INInfoProvider derived type object </param>
        public void RemoveInfoProviderByPID(int processID, Type infoProviderType)
        {
            if (infoProviderType.NotAssigned())
                throw new ArgumentNullException("infoProviderType");
            this.Internal_RemoveInfoProviderByPID(processID, infoProviderType);
        }

        private void Internal_Dispose()
        {
            if (this.isStarted)
                this.Stop();
        }

        /// <summary>
        /// Disposes all resources kept
        /// </summary>
        public void Dispose()
        {
            Internal_Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>Destructor. Disposes all resources kept</summary>
        ~NProcessMonitorProducer()
        {
            // The finalizer may run Stop, which touches managed objects that could already have
            // been finalized.
            Internal_Dispose();
        }

            private class PerfCounterListItem
            {
                public NCounterItem CounterItem { get; set; }

                public PerformanceCounter PerfCounter { get; set; }
            }
        }
}
