using System.Collections.Generic;
using ZENMETRA.Monitoring.Counters;

namespace ZENMETRA.Monitoring.Types.Counters.Machine.Disk
{
    /// <summary>
    /// Describes a class that can report stats on a machine logical disk
    /// </summary>
    public class Counters_Machine_LogicalDisk : CountersBase
    {
        /// <summary>
        /// Describes all Names that can be registered for this method
        /// </summary>
        public enum Names
        {
            /// <summary>
            /// Describes "Free Megabytes" Logical Disk Counter
            /// </summary>
            FreeMb,
            /// <summary>
            /// Describes "% Free Space" Logical Disk Counter
            /// </summary>
            FreeSpcPerc
        }

        /// <summary>
        /// Default internal constructor
        /// </summary>
        internal Counters_Machine_LogicalDisk()
        {
            // Both methods expand to one item per LogicalDisk instance found.
            this.RegisterCounters(FreeMegaBytes);
            this.RegisterCounters(FreeSpacePercentage);
        }

        /// <summary>
        /// Returns the count prefix name for all counter instances within this class
        /// </summary>
        /// <returns>Count prefix name</returns>
        protected override string UserKeyPrefix()
        {
            // The "DiskLogical" prefix keeps these keys apart from the physical-disk keys for the
            // same drive.
            return "DiskLogical";
        }
        /// <summary>
        /// The unallocated space, in megabytes, that is available on the Logical disk
        /// </summary>
        public IEnumerable<NCounterItem> FreeMegaBytes()
        {
            // The instance name, such as a volume, is placed before "_" as the leading key part,
            // so each volume gets its own key.
            return GetDynamicCounters("LogicalDisk", "Free Megabytes", ci => BuildUserKey(Names.FreeMb, ci + "_", ""));
        }

        /// <summary>
        /// The percentage of total usable space that is free on the Logical disk
        /// </summary>
        public IEnumerable<NCounterItem> FreeSpacePercentage()
        {
            // This uses the same per-instance key layout as Free Megabytes, under
            // Names.FreeSpcPerc.
            return GetDynamicCounters("LogicalDisk", "% Free Space", ci => BuildUserKey(Names.FreeSpcPerc, ci + "_", ""));
        }

    }
}
