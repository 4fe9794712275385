/*
 * Queue entry type that carries one NInfoItem batch to the consumer.
 */
using ZENMETRA.Common.Types.Patterns;
using ZENMETRA.Monitoring.Types;



namespace ZENMETRA.Monitoring.Process.Consumer
{
    internal class ProcessQueueItem : NConsumerItem<NInfoItem[]>
    {
    }
}
