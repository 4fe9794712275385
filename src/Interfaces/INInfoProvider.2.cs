using System;
using System.Collections.Generic;
using ZENMETRA.Common.Types.Patterns;
using ZENMETRA.Monitoring.Counters;
using ZENMETRA.Monitoring.Types;

namespace ZENMETRA.Monitoring.Interfaces
{
    public interface INInfoProvider
    {
        Guid ProviderUID { get; }

        NProcessType ProcessType { get; }

        IEnumerable<NCounterItem> Counters { get; }

        string MachineDomainName { get; }

        string MachineName { get; }

        int ProcessID { get; }

        string ProcessName { get; }

        string ProcessIdentityName { get; }

        /// <summary>
        /// Called before Counters is read and each time the counters are rebuilt. It receives the
        /// live process for ProcessID.
        /// </summary>
        void InitCounters(System.Diagnostics.Process destProcess);
    }
}
