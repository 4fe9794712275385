/*
 * Assembles the machine-level counter list for a provider: getCounters creates the
 * Counters_Machine on first use and then gathers the groups switched on by the Use* flags.
 * Processor and memory groups are on by default and all disk and network groups are off, so a
 * subclass opts in by overriding a flag. Internal_InitCounters ignores the process it is given,
 * and the provider id is sealed to one fixed Guid.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZENMETRA.Monitoring.Interfaces;
using ZENMETRA.Monitoring.Types;
using ZENMETRA.Monitoring.Types.Counters;
using ZENMETRA.Monitoring.Counters;
using ZENMETRA.Monitoring.Types.Counters.Machine;
using ZENMETRA.Monitoring.Types.Counters.Machine.Disk;
using ZENMETRA.Monitoring.Types.Counters.Machine.Network;
using ZENMETRA.Common.Utils.Extensions;

namespace ZENMETRA.Monitoring.Types.Providers
{
    public abstract class DefaultMachineInfoProvider : DefaultInfoProvider
    {
        public DefaultMachineInfoProvider() : base() { }

        /// <summary>
        /// Set only by Internal_InitCounters; each call, including a direct InitCounters, replaces
        /// it with a new Counters_Machine.
        /// </summary>
        protected Counters_Machine Machine { get; private set; }

        protected virtual Boolean UseProcessorCounters       { get { return true; } }
        
        protected virtual Boolean UseMemoryCounters          { get { return true; } }
        
        protected virtual Boolean UseLogicalDiskCounters     { get { return false; } }

        protected virtual Boolean UsePhysicalDiskCounters    { get { return false; } }

        protected virtual Boolean UseFileSysDiskCounters     { get { return false; } }

        protected virtual Boolean UseNetworkResUtilizeCounters { get { return false; } }

        protected virtual Boolean UseNetworkProblemsCounters { get { return false; } }

        protected override IEnumerable<NCounterItem> getCounters()
        {
            // The first read of Counters triggers initialization; later reads reuse Machine.
            if (Machine.NotAssigned()) 
            { 
                InitCountersForCurrentProcess(); 
            }

            // A new list is built on each call, and AllCounters is called again for each enabled
            // group. The order is fixed: processor, memory, logical disk, physical disk, file
            // system, network utilization, network problems.
            var out_list = new List<NCounterItem>();
            if (UseProcessorCounters)           { out_list.AddRange(Machine.Processor.AllCounters());                          }
            if (UseMemoryCounters)              { out_list.AddRange(Machine.Memory.AllCounters());                             }
            if (UseLogicalDiskCounters)         { out_list.AddRange(Machine.DiskLogical.AllCounters());                        }
            if (UsePhysicalDiskCounters)        { out_list.AddRange(Machine.DiskPhysical.AllCounters());                       }
            if (UseFileSysDiskCounters)         { out_list.AddRange(Machine.FileSysActivity.AllCounters());                    }
            if (UseNetworkResUtilizeCounters)   { out_list.AddRange(Machine.NetResourceUtilize.AllCounters());                 }
            if (UseNetworkProblemsCounters)     { out_list.AddRange(Machine.NetProblems.AllCounters());                        }

            return out_list;
        }

        protected override void Internal_InitCounters(System.Diagnostics.Process destProcess)
        {
            Machine = new Counters_Machine();
        }

        public sealed override Guid ProviderUID
        {
            get { return new Guid("D10CB9CC-431D-4536-B84A-A9BF735860A3"); }
        }
    }
}
