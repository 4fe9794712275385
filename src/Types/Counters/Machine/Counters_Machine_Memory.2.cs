using System.Collections.Generic;
using ZENMETRA.Monitoring.Counters;

namespace ZENMETRA.Monitoring.Types.Counters.Machine
{
    /// <summary>
    /// Describes a class that can be used to report on various stats for the Memory performance counter group (I.e Memory Committed, Available)
    /// </summary>
    public class Counters_Machine_Memory : CountersBase
    {
        /// <summary>
        /// Describes all Names that can be registered for this method
        /// </summary>
        public enum Names
        {
            /// <summary>
            /// Describes "% Committed Bytes In Use"
            /// </summary>
            CommitedBytesInUse,
            /// <summary>
            /// Describes "Available MBytes"
            /// </summary>
            AvailableMBytes,
            /// <summary>
            /// Describes "Committed Bytes"
            /// </summary>
            CommittedBytes,
            /// <summary>
            /// Describes "Commit Limit"
            /// </summary>
            CommitLimit,
            /// <summary>
            /// Describes "% Usage"
            /// </summary>
            PagingFileUsage,
            /// <summary>
            /// Describes "% Usage Peak"
            /// </summary>
            PagingFileUsagePeak
        }

        /// <summary>
        /// Default internal constructor
        /// </summary>
        internal Counters_Machine_Memory()
        {
            // Registration order does not need to match the enum order, because each key comes
            // from its Names member and not from its position.
            this.RegisterCounters(AvailableMBytes);
            this.RegisterCounters(CommittedBytes);
            this.RegisterCounters(CommittedByteInUse);
            this.RegisterCounters(CommitLimit);
            this.RegisterCounters(PagingFileUsage);
            this.RegisterCounters(PagingFileUsagePeak);
        }

        /// <summary>
        /// Returns the count prefix name for all counter instances within this class
        /// </summary>
        /// <returns>Count prefix name</returns>
        protected override string UserKeyPrefix()
        {
            // This prefix is shared by the "Paging File" counters too, so their keys sit under
            // "Memory" even though their category differs.
            return "Memory";
        }

        /// <summary>
        /// Committed Bytes In Use is the ratio of Memory\Committed Bytes to the Memory\Commit Limit. Committed memory is the physical
        /// memory in use for which space has been reserved in the paging file should it need to be written to disk. The commit limit is 
        /// determined by the size of the paging file. If the paging file is enlarged, the commit limit increases, and the ratio is reduced 
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> CommittedByteInUse()
        {
            // The Memory category counters here set no instance, because the category has a single
            // unnamed instance.
            yield return new NCounterItem
            {
                Category = "Memory", 
                Name = "% Committed Bytes In Use",
                UserKey = BuildUserKey(Names.CommitedBytesInUse)
            };
        }

        /// <summary>
        /// Available Mbytes indicates how much physical memory, in megabytes, is immediately available for allocation to a process or for system
        /// use. It is equal to the sum of memory assigned to the standby (cached), free and zero page lists
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> AvailableMBytes()
        {
            // This value is already in megabytes and is published without conversion.
            yield return new NCounterItem
            {
                Category = "Memory", 
                Name = "Available MBytes",
                UserKey = BuildUserKey(Names.AvailableMBytes)
            };
        }

        /// <summary>
        /// Committed Bytes displays the amount of committed virtual memory, in bytes. Committed memory is the physical memory which has been
        /// allocated to the operating system or other applications
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> CommittedBytes()
        {
            // Committed Bytes is a raw byte count with no KB or MB conversion, unlike the process
            // memory counters.
            yield return new NCounterItem
            {
                Category = "Memory", 
                Name = "Committed Bytes",
                UserKey = BuildUserKey(Names.CommittedBytes)
            };
        }

        /// <summary>
        /// Commit Limit displays the amount of virtual memory that can be committed without having to extend the paging file(s). It is
        /// measured in bytes. Committed memory is the physical memory which has been allocated to the operating system or other 
        /// applications. If the paging files are extended, Commit Limit increases by the amount by which the paging file is extended
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> CommitLimit()
        {
            // Commit Limit is in bytes and is published unconverted, so it can be compared
            // directly with Committed Bytes.
            yield return new NCounterItem
            {
                Category = "Memory", 
                Name = "Commit Limit",
                UserKey = BuildUserKey(Names.CommitLimit)
            };
        }

        /// <summary>
        /// indicates the current percentage value only of the page file that is in use.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> PagingFileUsage()
        {
            // Paging File is a multi-instance category, so "_Total" selects the combined figure
            // for all page files.
            yield return new NCounterItem
            {
                Category = "Paging File", 
                Name = "% Usage",
                Instance = "_Total",
                UserKey = BuildUserKey(Names.PagingFileUsage)
            };
        }

        /// <summary>
        /// indicates the peak percentage value used of the page file.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NCounterItem> PagingFileUsagePeak()
        {
            // The peak is also read from "_Total", so it reflects all page files together.
            yield return new NCounterItem
            {
                Category = "Paging File", 
                Name = "% Usage Peak",
                Instance = "_Total",
                UserKey = BuildUserKey(Names.PagingFileUsagePeak)
            };
        }
    }
}
