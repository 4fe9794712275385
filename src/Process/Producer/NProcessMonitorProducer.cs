/*
 * Samples Windows performance counters for a set of info providers on a periodic task and hands
 * each round of readings to an optional consumer and to a snapshot buffer. Start builds one
 * PerformanceCounter per counter item of each provider whose process is running, then starts a
 * periodic task that, under providerLocker, reads those counters into one NInfoItem per provider.
 * Adding or removing a provider takes the same lock and rebuilds the whole counter list, so a tick
 * never reads a list that is being rebuilt. The last round is guarded separately by a
 * reader-writer lock and cloned on both write and read. Stop ends the timer before disposing the
 * counters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using ZENMETRA.Common.Types.Patterns;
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
  internal class NProcessMonitorProducer : IDisposable
  {
    //___PRIVATE_FIELDS___
    private NProcessMonitor fProcMon;
    private NProcessMonitorConsumer fConsumer;
    private Task periodicTask;
    private CancellationTokenSource periodicTaskCancel;
    private bool isStarted;
    /// <summary>
    /// Items of the most recent successful round, or null if that round was empty; only touched
    /// while LastProducedInfoLocker is held.
    /// </summary>
    private NInfoItem[] fLastProducedInfo;
    private List<INInfoProvider> fProviders;
    /// <summary>
    /// One entry per provider and counter item pair; rebuilt as a whole by LockFree_InitCounters
    /// and read by the periodic task, both under providerLocker.
    /// </summary>
    private List<PerfCounterListItem> perfCounterList = new List<PerfCounterListItem>();
    private ReaderWriterLockSlim LastProducedInfoLocker = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
    /// <summary>
    /// Guards fProviders and perfCounterList; every method prefixed LockFree_ expects its caller to
    /// already hold this lock.
    /// </summary>
    private object providerLocker = new object();

    //___CONSTRUCTORS___
    internal NProcessMonitorProducer(NProcessMonitor procMon, NProcessMonitorConsumer consumer, INInfoProvider[] providers)
    {
      if (procMon.NotAssigned())
        throw new ArgumentNullException("procMon");
      if (providers.IsNullOrEmpty())
        throw new ArgumentNullException("provider");
      fProcMon = procMon;
      fConsumer = consumer;
      // ToList makes a private list, so later adds and removes never touch the caller's array.
      fProviders = providers.ToList();
      // Read only when StartTimer builds the periodic task, so a change made while started takes
      // effect at the next Start.
      RefreshIntervalInSecs = 1d;
    }

    //___PUBLIC_PROPERTIES___
    public double RefreshIntervalInSecs { get; set; }

    //___PRIVATE_METHODS___
    private void LockFree_InitCounters()
    {
      // Old counters are disposed and cleared first, so a rebuild neither leaks handles nor
      // duplicates entries.
      LockFree_DisposeCounters();
      // Each provider has its own try, so one whose process is gone is logged and skipped while
      // the rest still get counters; counters already added for a provider before its failure stay
      // in the list.
      fProviders.ToList().ForEach(provider =>
        {
          System.Diagnostics.Process targetProcess = null;
          try
          {
            targetProcess = provider.ProcessID.GetRunningProcess();
            if (targetProcess.NotAssigned() || targetProcess.ProcessHasExited())
              throw new Exception(MonitoringResources.ProcessWPIDForProviderNotFound.Translate(true, provider.ProcessID).Value);
            //First we ask the provider to initialize/update its counter list:
            provider.InitCounters(targetProcess);
            //Now we can retrieve the list items:
            List<NCounterItem> counters = provider.Counters.ToList();
            if (counters.Count == 0)
              throw new Exception(MonitoringResources.AtLeastOneCounterTypeMustBeEnabled.Translate(true, provider.GetType().Name).Value);
            counters.ForEach(counter =>
              {
                // The last argument opens the counter read-only; a null instance becomes an empty
                // string for single-instance categories.
                var perfCounter = new PerformanceCounter(counter.Category, counter.Name, counter.Instance ?? string.Empty, true);
                // Rate counters need two samples and return 0 on their first NextValue, so this
                // priming read makes the first periodic reading meaningful.
                perfCounter.NextValue();
                perfCounterList.Add(new PerfCounterListItem() {Provider = provider, CounterItem = counter, PerfCounter = perfCounter});
              });
          }
          catch (Exception ex)
          {NTrace.Instance().Error(ex); }
        });
      // Thrown only when no provider yielded a single counter; from Start this skips StartTimer
      // and leaves isStarted false.
      if (perfCounterList.Count == 0)
        throw new Exception(MonitoringResources.ErrorInitCounterListProdStartCancelled.Translate(true).Value);
    }

    private IEnumerable<INInfoProvider> LockFree_FindProvidersByPID(int PID)
    {
      // The query is deferred over fProviders, so callers that remove from fProviders must
      // materialize it first.
      return fProviders.Where(p => p.ProcessID == PID);
    }

    /// <summary>
    /// Only the process identity and timestamp are set here; the caller fills Counters.
    /// </summary>
    private NInfoItem CreateInfoItemFromProvider(INInfoProvider provider, DateTimeOffset logDateTime)
    {
      NInfoItem result = new NInfoItem()
      {
        MachineName = provider.MachineName,
        ProcessID = provider.ProcessID,
        ProcessName = provider.ProcessName,
        ProcessIdentityName = provider.ProcessIdentityName,
        ProcessType = provider.ProcessType,
        LogDateTime = logDateTime
      };
      return result;
    }

    /// <summary>
    /// For "Process" counters the instance name is resolved once per provider and passed back for
    /// reuse. A mismatch throws InvalidOperationException so the periodic catch can rebuild the
    /// counters.
    /// </summary>
    private string TryGetCurrentInstanceName(string currentInstName, PerfCounterListItem perfItem, System.Diagnostics.Process destProcess)
    {
      if (perfItem.CounterItem.Category == "Process")
      {
        // The caller resets currentInstName to empty for each provider, so the lookup runs at most
        // once per provider and later counters of that provider reuse it.
        currentInstName = currentInstName.Assigned() ? currentInstName : destProcess.GetCounterInstanceName();
        // Counters outside the Process category skip this check entirely.
        if (perfItem.CounterItem.Instance != currentInstName)
          throw new InvalidOperationException();
      }
      return currentInstName;
    }

    /// <summary>
    /// One round: one NInfoItem per provider, all stamped with the same logDT, built from the
    /// entries of perfCounterList that belong to that provider.
    /// </summary>
    private void LockFree_PeriodicTaskExecute(List<INInfoProvider> providers)
    {
      // Stays false while a counter is between creation of its value and a successful NextValue,
      // which lets the InvalidOperationException handler tell an instance-name mismatch or
      // unreadable counter apart from a later failure.
      var counterFound = false;
      NCounterItemValue counterValue = null;
      System.Diagnostics.Process destProcess = null;
      string currentInstName = string.Empty;
      try
      {
        var result = new List<NInfoItem>();
        DateTimeOffset logDT = DateTimeOffset.Now;
        providers.ForEach(provider =>
          {
            // Disposes the previous provider's Process object before fetching the next; the last
            // one is released in finally.
            if (destProcess.Assigned())
              destProcess.Dispose();
            //We have to be sure that the target process is still alive:
            destProcess = provider.ProcessID.GetRunningProcess();
            currentInstName = string.Empty;
            NInfoItem infoItem = CreateInfoItemFromProvider(provider, logDT);
            foreach (var perfItem in perfCounterList.Where(item => item.Provider == provider))
            {
              counterFound = false;
              counterValue = NCounterItemValue.CreateFromCounterItem(perfItem.CounterItem);
              currentInstName = TryGetCurrentInstanceName(currentInstName, perfItem, destProcess);
              counterValue.Value = perfItem.PerfCounter.NextValue();
              counterFound = true;
              // ResultCallback runs before ResultFormatCallback, so the formatter sees the
              // transformed value, not the raw sample.
              if (perfItem.CounterItem.ResultCallback.Assigned())
                counterValue.Value = perfItem.CounterItem.ResultCallback(counterValue.Value);
              if (perfItem.CounterItem.ResultFormatCallback.Assigned())
                counterValue.FormattedValue = perfItem.CounterItem.ResultFormatCallback(counterValue.Value);
              infoItem.Counters.Add(counterValue);
            }
            result.Add(infoItem);
          });
        // Empty only when there are no providers, since each provider adds one item.
        if (result.IsNullOrEmpty())
          return;
        // The consumer gets this array, while setLastProducedInfo stores clones of its items, so
        // the snapshot is independent of what the consumer does with it.
        var resultCpy = result.ToArray();
        //Store the produced information in local buffer
        if (fConsumer.Assigned())
          fConsumer.AddItems(resultCpy);
        setLastProducedInfo(resultCpy);
      }
      catch (InvalidOperationException iox)
      {
        // An exception after a counter was read, or with no Process object, is only logged;
        // otherwise a still-running process means the counters are rebuilt for the next tick, and
        // an exited one is logged as info. In both cases this round's results are dropped.
        if (counterFound || destProcess.NotAssigned())
          NTrace.Instance().Error(iox);
        else
        {
          if (!destProcess.ProcessHasExited())
            LockFree_InitCounters();
          else
            NTrace.Instance().Info(MonitoringResources.OprInvalidProcessForCounterNotFound.Translate(true, counterValue.Category, counterValue.Name, counterValue.Instance), iox);
        }
      }
      catch (Exception ex)
      { NTrace.Instance().Error(ex); }
      finally
      {
        if (destProcess.Assigned())
          destProcess.Dispose();
      }
    }
    /// <summary>
    /// A same-PID provider is replaced only when its ProviderUID matches; otherwise the new one is
    /// added alongside.
    /// </summary>
    private void Internal_AddOrUpdateInfoProvider(INInfoProvider provider)
    {
      lock (providerLocker)
      {
        INInfoProvider existingProvider;
        // A match needs both the same PID and an equal ProviderUID.
        if ((existingProvider = LockFree_FindProvidersByPID(provider.ProcessID).FirstOrDefault(p => p.ProviderUID.Equals(provider.ProviderUID))).Assigned())
          fProviders.Remove(existingProvider);
        fProviders.Add(provider);
        // Counters are rebuilt whether or not the producer is started; if no provider yields
        // counters, the exception reaches the caller with the provider already in the list.
        LockFree_InitCounters();
      }
    }

    private void Internal_RemoveInfoProviderByPID(int processID, Type infoProviderType)
    {
      lock (providerLocker)
      {
        INInfoProvider provider;
        if (
          (provider = LockFree_FindProvidersByPID(processID).Where(p => p.GetType().Equals(infoProviderType)).FirstOrDefault()).Assigned()
        )
        {
          fProviders.Remove(provider);
          LockFree_InitCounters();
        }
        else
          NTrace.Instance().Error(MonitoringResources.TypeInstancesWPIDNotFoundInCollection.Translate(true, typeof(INInfoProvider).Name, processID));
      }
    }
    private void Internal_RemoveInfoProvidersByPID(int processID)
    {
      lock (providerLocker)
      {
        var providers = LockFree_FindProvidersByPID(processID);
        if (!providers.IsNullOrEmpty())
        {
          // ToList finishes enumerating the deferred query before any Remove, so the enumeration
          // never sees fProviders change under it.
          providers.ToList().ForEach(ep => fProviders.Remove(ep));
          LockFree_InitCounters();
        }
        else
          NTrace.Instance().Error(MonitoringResources.TypeInstancesWPIDNotFoundInCollection.Translate(true, typeof(INInfoProvider).Name, processID));
      }
    }

    private void InitCounters()
    {
      lock (providerLocker)
        LockFree_InitCounters();
    }

    private void LockFree_DisposeCounters()
    {
      // Copies the list before disposing its counters, then clears it so no disposed counter is
      // read again.
      perfCounterList.ToList().ForEach(item => item.PerfCounter.Dispose());
      perfCounterList.Clear();
    }

    private void DisposeCounters()
    {
      lock (providerLocker)
        LockFree_DisposeCounters();
    }

    private void StopTimer()
    { //Issue a cancellation request and wait until the periodic task finishes:
      // Lets Stop run safely when StartTimer never created the token source.
      if (periodicTaskCancel.NotAssigned())
        return;
      Task[] tasks = new Task[] {periodicTask};
      tasks.HandleTaskCancellation(periodicTaskCancel, () => {NTrace.Instance().Info(MonitoringResources.MonitoringTimerStoppedSuccessfully.Translate(true)); }, ex => {NTrace.Instance().Error(MonitoringResources.ErrorStoppingMonitoringTimer.Translate(), ex); });
    }

    private void StartTimer()
    {
      periodicTaskCancel = new CancellationTokenSource();
      NTrace.Instance().Info(MonitoringResources.StartingTimerForMonitoring.Translate(true));
      // Each tick takes providerLocker, so provider changes wait for a running tick and a tick
      // waits for a rebuild to finish.
      periodicTask = TaskLibExtensions.PeriodicTask(
        () =>
        {
          lock (providerLocker)
            LockFree_PeriodicTaskExecute(fProviders);
        },
        TimeSpan.FromSeconds(RefreshIntervalInSecs),
        periodicTaskCancel.Token,
        TaskScheduler.Default
      );
      NTrace.Instance().Info(MonitoringResources.TimerStartedForMonitoring.Translate(true));
    }

    private void setLastProducedInfo(NInfoItem[] values)
    {
      try
      {
        LastProducedInfoLocker.EnterWriteLock();
        // Each item is cloned so the snapshot shares no objects with the array passed to the
        // consumer; an empty array is stored as null.
        fLastProducedInfo = values.IsNullOrEmpty() ? null : values.Select(v => (NInfoItem)v.Clone()).ToArray();
      }
      finally
      {
        // Exits only if the lock was really taken, since EnterWriteLock itself can throw.
        if (LastProducedInfoLocker.IsWriteLockHeld)
          LastProducedInfoLocker.ExitWriteLock();
      }
    }

    //___PUBLIC_METHODS___
    public void Start()
    {
      if (isStarted)
        return;
      // Throws when no counter could be built, and then StartTimer never runs.
      InitCounters();
      StartTimer();
      isStarted = true;
    }

    public void Stop()
    {
      if (!isStarted)
        return;
      StopTimer();
      // Counters are disposed only after the timer is stopped, so the periodic task does not read
      // a disposed counter.
      DisposeCounters();
      isStarted = false;
    }
    public NInfoItem[] LastProducedInfo()
    {
      try
      {
        LastProducedInfoLocker.EnterReadLock();
        // Each call returns fresh clones, so callers may change them freely; null means nothing
        // has been produced yet.
        return fLastProducedInfo.IsNullOrEmpty() ? null : fLastProducedInfo.Select(v => (NInfoItem)v.Clone()).ToArray();
      }
      finally
      {
        LastProducedInfoLocker.ExitReadLock();
      }
    }

    public void AddOrUpdateInfoProvider(INInfoProvider provider)
    {
      Internal_AddOrUpdateInfoProvider(provider);
    }

    public void RemoveInfoProvidersByPID(int processID)
    {
      Internal_RemoveInfoProvidersByPID(processID);
    }

    public void RemoveInfoProviderByPID(int processID, Type infoProviderType)
    {
      if (infoProviderType.NotAssigned())
        throw new ArgumentNullException("infoProviderType");
      Internal_RemoveInfoProviderByPID(processID, infoProviderType);
    }

    private void Internal_Dispose()
    {
      // Dispose and the finalizer both go through Stop, and only when started.
      if (isStarted)
        Stop();
    }
    public void Dispose()
    {
      Internal_Dispose();
      GC.SuppressFinalize(this);
    }
    ~NProcessMonitorProducer()
    {
      Internal_Dispose();
    }

    //___NESTED_TYPES___
    private class PerfCounterListItem
    {
      /// <summary>
      /// Entries are selected per provider by reference comparison with this Provider value during
      /// each tick.
      /// </summary>
      public INInfoProvider Provider { get; set; }
      public NCounterItem CounterItem { get; set; }
      public PerformanceCounter PerfCounter { get; set; }
    }
  }
}
