/*
 * Receives batches of collected process information as an NInfoItem array.
 */
using ZENMETRA.Monitoring.Types;

namespace ZENMETRA.Monitoring.Interfaces
{
    public interface INInfoConsumer
    {
        void ConsumeProcessInfo(NInfoItem[] infoItems);
    }
}
