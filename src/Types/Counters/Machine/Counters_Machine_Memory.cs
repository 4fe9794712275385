/*
 * Describes six machine-level counters: four in the "Memory" category and two in the "Paging File"
 * category. The constructor registers each counter-yielding method with the CountersBase base
 * class through RegisterCounters. Each method yields exactly one NCounterItem with a category, a
 * counter name, an optional instance and a user key. BuildUserKey builds that key from a Names
 * value, and UserKeyPrefix supplies "Memory" to the base class.
 */
using System.Collections.Generic;
using ZENMETRA.Monitoring.Counters;
namespace ZENMETRA.Monitoring.Types.Counters.Machine
{
    public class Counters_Machine_Memory : CountersBase
    {
        /// <summary>
        /// One member per counter method, used only as the argument to BuildUserKey; members are
        /// spelled as they stand here.
        /// </summary>
        public enum Names
        {
            CommitedBytesInUse,
            AvailableMBytes,
            CommittedBytes,
            CommitLimit,
            PagingFileUsage,
            PagingFileUsagePeak
        }

        /// <summary>
        /// Each method is passed as a delegate rather than called, so no NCounterItem is built
        /// here; a fresh item is yielded each time an enumerable is iterated.
        /// </summary>
        internal Counters_Machine_Memory()
        {
            RegisterCounters(this.AvailableMBytes);
            RegisterCounters(this.CommittedBytes);
            RegisterCounters(this.CommittedByteInUse);
            RegisterCounters(this.CommitLimit);
            RegisterCounters(this.PagingFileUsage);
            RegisterCounters(this.PagingFileUsagePeak);
        }

        /// <summary>
        /// The two paging file counters also get this "Memory" prefix, whatever their category.
        /// </summary>
        protected override string UserKeyPrefix()
        {
            return "Memory";
        }

        public IEnumerable<NCounterItem> CommittedByteInUse()
        {
            yield return new NCounterItem
            {
                Category = "Memory",
                Name = "% Committed Bytes In Use",
                UserKey = BuildUserKey(Names.CommitedBytesInUse)
            };
        }

        public IEnumerable<NCounterItem> AvailableMBytes()
        {
            yield return new NCounterItem
            {
                Category = "Memory",
                Name = "Available MBytes",
                UserKey = BuildUserKey(Names.AvailableMBytes)
            };
        }

        public IEnumerable<NCounterItem> CommittedBytes()
        {
            yield return new NCounterItem
            {
                Category = "Memory",
                Name = "Committed Bytes",
                UserKey = BuildUserKey(Names.CommittedBytes)
            };
        }

        public IEnumerable<NCounterItem> CommitLimit()
        {
            yield return new NCounterItem
            {
                Category = "Memory",
                Name = "Commit Limit",
                UserKey = BuildUserKey(Names.CommitLimit)
            };
        }

        public IEnumerable<NCounterItem> PagingFileUsage()
        {
            // "_Total" selects the aggregate of all paging file instances rather than any single
            // file.
            yield return new NCounterItem
            {
                Category = "Paging File",
                Name = "% Usage",
                Instance = "_Total",
                UserKey = BuildUserKey(Names.PagingFileUsage)
            };
        }

        public IEnumerable<NCounterItem> PagingFileUsagePeak()
        {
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
