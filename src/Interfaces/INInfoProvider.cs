/*
 * Describes a monitored process: a provider identifier, its NProcessType, machine and process
 * identity, and the counter items it exposes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
        /// Takes the Process whose counters are set up, while the Counters property is read on its
        /// own.
        /// </summary>
        void InitCounters(System.Diagnostics.Process destProcess);
    }
}
