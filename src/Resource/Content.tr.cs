using ZENMETRA.Common.ErrorRepository.Attributes;
using ZENMETRA.Common.Localization.Attributes;

namespace ZENMETRA.Monitoring.Resource
{

    /// <summary>
    /// Member names are lookup keys into the Content resource, so renaming a member requires
    /// renaming its entry. Values are implicit, so append new members rather than inserting them.
    /// </summary>
    [NLanguageResource("ZENMETRA.Monitoring.Resource.Content", typeof(Content))]
    [NProjectInitials("Monitoring", typeof(MonitoringResources))]
    public enum MonitoringResources
    {
        AllRunningCallsAreFinished ,
        CancellingAllRunningCalls,
        CollectionsStopped ,
        StartingConsumerClasses ,
        StartingMonitorClasses ,
        StoppingCollections ,
        StoppingProcessMonitor ,
        StoppingCounterCollections ,
        CounterCollectionsStopped ,
        ProcessMonitorStopped ,
        AllRunningCallsAreCancelled ,
        ErrorWhileStoppingRunningCalls ,
        AtLeastOneInfoProviderMustBeSupplied ,
        AtLeastOneCounterTypeMustBeEnabled ,
        ErrorInitCounterListProdStartCancelled ,
        OprInvalidProcessForCounterNotFound ,
        TypeInstancesWPIDNotFoundInCollection ,
        StartingTimerForMonitoring ,
        TimerStartedForMonitoring ,
        MonitoringTimerStoppedSuccessfully ,
        ErrorStoppingMonitoringTimer ,
        ConsumerClassesStarted ,
        SuccessfullyClosedConsumerTasks,
        UnknownErrWhileClosingConsumerTasks,
        ProcessWPIDForProviderNotFound
    }
}
