using ZENMETRA.Common.Utils.Extensions;
using ZENMETRA.Monitoring.Types.Counters.Machine;
using ZENMETRA.Monitoring.Counters;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ZENMETRA.Monitoring.Types.Providers
{
    /// <summary>
    /// Picks whole machine counter groups; by default only processor and memory are on, and
    /// subclasses override the flags to add more.
    /// </summary>
    public abstract class DefaultMachineInfoProvider : DefaultInfoProvider
    {

        public DefaultMachineInfoProvider() : base()
        {
        }

        protected Counters_Machine Machine { get; private set; }

        protected virtual bool UseProcessorCounters { get { return true; } }

        protected virtual bool UseMemoryCounters { get { return true; } }

        protected virtual bool UseLogicalDiskCounters { get { return false; } }

        protected virtual bool UsePhysicalDiskCounters { get { return false; } }

        protected virtual bool UseFileSysDiskCounters { get { return false; } }

        protected virtual bool UseNetworkResUtilizeCounters { get { return false; } }

        protected virtual bool UseNetworkProblemsCounters { get { return false; } }

        protected override IEnumerable<NCounterItem> getCounters()
        {
            // Builds the machine counters on first use if InitCounters was never called.
            if (CommonExtensions.NotAssigned(Machine))
            {
                InitCountersForCurrentProcess();
            }

            // A new list each call, in a fixed group order: processor, memory, logical disk,
            // physical disk, file system, network use, network problems.
            List<NCounterItem> result = new List<NCounterItem>();

            if (UseProcessorCounters)
            {
                result.AddRange(Machine.Processor.AllCounters());
            }

            if (UseMemoryCounters)
            {
                result.AddRange(Machine.Memory.AllCounters());
            }

            if (UseLogicalDiskCounters)
            {
                result.AddRange(Machine.DiskLogical.AllCounters());
            }

            if (UsePhysicalDiskCounters)
            {
                result.AddRange(Machine.DiskPhysical.AllCounters());
            }

            if (UseFileSysDiskCounters)
            {
                result.AddRange(Machine.FileSysActivity.AllCounters());
            }

            if (UseNetworkResUtilizeCounters)
            {
                result.AddRange(Machine.NetResourceUtilize.AllCounters());
            }

            if (UseNetworkProblemsCounters)
            {
                result.AddRange(Machine.NetProblems.AllCounters());
            }

            return result;
        }

        /// <summary>
        /// The process argument is ignored; machine counters do not depend on any process.
        /// </summary>
        protected override void Internal_InitCounters(Process destProcess)
        {
            this.Machine = new Counters_Machine();
        }        

        /// <summary>
        /// Sealed and constant, so every machine provider shares one identity.
        /// </summary>
        public sealed override Guid ProviderUID
        {
            get { return new Guid("D10CB9CC-431D-4536-B84A-A9BF735860A3"); }
        }
    }

}
