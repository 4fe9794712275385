using ZENMETRA.Monitoring.Types;

namespace ZENMETRA.Monitoring.Interfaces
{
    public interface INInfoConsumer
    {
        /// <summary>
        /// Called on the consumer's background worker with one round of items sharing a timestamp.
        /// </summary>
        void ConsumeProcessInfo(NInfoItem[] infoItems);
    }
}
