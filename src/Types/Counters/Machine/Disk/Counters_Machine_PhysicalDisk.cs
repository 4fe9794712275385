using System.Collections.Generic;
using ZENMETRA.Monitoring.Counters;

namespace ZENMETRA.Monitoring.Types.Counters.Machine.Disk
{
    /// <summary>
    /// Describes a class that can report stats on machine physical disks
    /// </summary>
    public class Counters_Machine_PhysicalDisk : CountersBase
    {
        /// <summary>
        /// Describes all Names that can be registered for this method
        /// </summary>
        public enum Names
        {
            /// <summary>
            /// Describes "Disk Read Bytes/sec" - The rate at which bytes are transferred from the disk during read operations
            /// </summary>
            ReadBytesSec,
            /// <summary>
            /// Describes "Disk Write Bytes/sec" - The rate at which bytes are transferred to the disk during write operations
            /// </summary>
            WriteBytesSec
        }

        /// <summary>
        /// Default internal constructor
        /// </summary>
        internal Counters_Machine_PhysicalDisk()
        {
            // Both methods expand to one item per PhysicalDisk instance found.
            this.RegisterCounters(FreeMegaBytes);
            this.RegisterCounters(FreeSpacePercentage);
        }

        /// <summary>
        /// Returns the count prefix name for all counter instances within this class
        /// </summary>
        /// <returns>Count prefix name</returns>
        protected override string UserKeyPrefix()
        {
            // All keys in this class start with "DiskPhysical".
            return "DiskPhysical";
        }

        /// <summary>
        /// The rate, in bytes/second, at which bytes are transferred from the disk during read operations
        /// </summary>
        public IEnumerable<NCounterItem> FreeMegaBytes()
        {
            // This reads "Disk Read Bytes/sec" per physical disk instance, with the instance name
            // leading the key.
            return GetDynamicCounters("PhysicalDisk", "Disk Read Bytes/sec", ci => BuildUserKey (Names.ReadBytesSec, ci + "_", ""));
        }

        /// <summary>
        /// The rate, in bytes/second, at which bytes are transferred to the disk during write operations.
        /// </summary>
        public IEnumerable<NCounterItem> FreeSpacePercentage()
        {
            // This reads "Disk Write Bytes/sec" per physical disk instance, keyed by
            // Names.WriteBytesSec.
            return GetDynamicCounters("PhysicalDisk", "Disk Write Bytes/sec", ci => BuildUserKey (Names.WriteBytesSec, ci + "_", ""));
        }

    }
}
