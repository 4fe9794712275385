using ZENMETRA.Common.Types.Patterns;
using ZENMETRA.Monitoring.Types;

namespace ZENMETRA.Monitoring.Process.Consumer
{
    /// <summary>
    /// Queue item type that carries one reading round.
    /// </summary>
    internal class ProcessQueueItem : NConsumerItem<NInfoItem[]>
    {
    }
}
