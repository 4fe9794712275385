/*
 * Defines a set of named integer keys: monitoring start, stop and error messages, then setting
 * names that mostly come in pairs with a matching Desc key. The attributes tie the enum to a
 * resource base name with the Resource.Content type, and to "Monitoring" as project initials. The
 * first block has fixed numbers and the rest are numbered implicitly.
 */
using ZENMETRA.Common.ErrorRepository.Attributes;
using ZENMETRA.Common.Localization.Attributes;
namespace ZENMETRA.Monitoring.Resource
{

    [NLanguageResource("ZENMETRA.Monitoring.Resource.Content", typeof(Resource.Content))]
    [NProjectInitials("Monitoring", typeof(MonitoringResources))]
    public enum MonitoringResources
    {
        /// <summary>
        /// Explicit values keep these keys' numbers fixed even if members are moved, but giving two
        /// members the same value would make both names share one number.
        /// </summary>
        AllRunningCallsAreFinished = 0,

        CancellingAllRunningCalls = 1,

        CollectionsStopped = 2,

        StartingConsumerClasses = 3,

        StartingMonitorClasses = 4,

        StoppingCollections = 5,

        StoppingProcessMonitor = 6,

        StoppingCounterCollections = 7,

        CounterCollectionsStopped = 8,

        ProcessMonitorStopped = 9,

        AllRunningCallsAreCancelled = 10,

        ErrorWhileStoppingRunningCalls = 11,

        AtLeastOneInfoProviderMustBeSupplied = 12,

        AtLeastOneCounterTypeMustBeEnabled = 13,

        ErrorInitCounterListProdStartCancelled = 14,

        OprInvalidProcessForCounterNotFound = 15,

        TypeInstancesWPIDNotFoundInCollection = 16,

        StartingTimerForMonitoring = 17,

        TimerStartedForMonitoring = 18,

        MonitoringTimerStoppedSuccessfully = 19,

        ErrorStoppingMonitoringTimer = 20,

        ConsumerClassesStarted = 21,

        SuccessfullyClosedConsumerTasks = 22,

        UnknownErrWhileClosingConsumerTasks = 23,

        ProcessWPIDForProviderNotFound = 24,



        /// <summary>
        /// An unassigned member takes the previous value plus one, so HealthSettings is 25,
        /// HealthSettingsDesc is 26, and so on. Inserting or removing a member anywhere below
        /// shifts every later value.
        /// </summary>
        HealthSettings,

        HealthSettingsDesc,

        SystemHealth,

        EnableMonitoring,

        EnableMonitoringDesc,

        Details,

        DetailsDesc,

        ExternalProcessObservation,

        ExternalProcessObservationDesc,

        HealthLogPath,

        HealthLogPathDesc,

        PullIntervalSecs,

        PullIntervalSecsDesc,

        Durable,

        DurableDesc,



        /// <summary>
        /// Numbering carries on across the blank gap, so AvgValueCollectionSize follows DurableDesc
        /// (39) and is 40.
        /// </summary>
        AvgValueCollectionSize,

        AvgValueCollectionSizeDesc,

        ProcessInfoSettings,

        ProcessInfoSettingsDesc,

        UseIODataCounters,

        UseIODataCountersDesc ,

        UseIOReadCounters,

        UseIOReadCountersDesc,

        UseIOWriteCounters,

        UseIOWriteCountersDesc,

        UseThreadHandleCounters,

        UseThreadHandleCountersDesc,

        UsePeakMemoryCounters,

        UsePeakMemoryCountersDesc,

        UseUsedMemoryCounters,

        UseUsedMemoryCountersDesc,

        UseProcessorPercentageCounters,

        /// <summary>
        /// As the final member, UseProcessorPercentageCountersDesc is 57, and the trailing comma is
        /// legal C#.
        /// </summary>
        UseProcessorPercentageCountersDesc,
    }
}
