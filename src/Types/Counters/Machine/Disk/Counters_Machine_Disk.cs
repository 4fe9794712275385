using System.Collections.Generic;
using ZENMETRA.Monitoring.Counters;

namespace ZENMETRA.Monitoring.Types.Counters.Machine.Disk
{
    /// <summary>
    /// Logical disk counters come from GetDynamicCounters instead of fixed items. The key lambda
    /// adds an underscore to its argument before passing it to BuildUserKey.
    /// </summary>
    public class Counters_Machine_LogicalDisk : CountersBase
    {
        public enum Names
        {
            FreeMb,
            FreeSpcPerc
        }

        internal Counters_Machine_LogicalDisk()
        {
            RegisterCounters(this.FreeMegaBytes);
            RegisterCounters(this.FreeSpacePercentage);
        }

        protected override string UserKeyPrefix()
        {
            return "DiskLogical";
        }

        public IEnumerable<NCounterItem> FreeMegaBytes() =>
            GetDynamicCounters("LogicalDisk", "Free Megabytes",
                (ci) => BuildUserKey(Names.FreeMb, ci + "_"));


        public IEnumerable<NCounterItem> FreeSpacePercentage() =>
            GetDynamicCounters("LogicalDisk", "% Free Space",
                (ci) => BuildUserKey(Names.FreeSpcPerc, ci + "_"));
    }

    /// <summary>
    /// Physical disk read and write rates. Keys use the "DiskPhysical" prefix.
    /// </summary>
    public class Counters_Machine_PhysicalDisk : CountersBase
    {
        public enum Names
        {
            ReadBytesSec,
            WriteBytesSec
        }

        internal Counters_Machine_PhysicalDisk()
        {
            RegisterCounters(this.FreeMegaBytes);
            RegisterCounters(this.FreeSpacePercentage);

        }

        protected override string UserKeyPrefix()
        {
            return "DiskPhysical";
        }
        /// <summary>
        /// Yields the PhysicalDisk read rate ("Disk Read Bytes/sec"), keyed by ReadBytesSec.
        /// </summary>
        public IEnumerable<NCounterItem> FreeMegaBytes() =>
            GetDynamicCounters("PhysicalDisk", "Disk Read Bytes/sec",
                (ci) => BuildUserKey(Names.ReadBytesSec, ci + "_"));


        /// <summary>
        /// Yields the PhysicalDisk write rate ("Disk Write Bytes/sec"), keyed by WriteBytesSec.
        /// </summary>
        public IEnumerable<NCounterItem> FreeSpacePercentage() =>
            GetDynamicCounters("PhysicalDisk", "Disk Write Bytes/sec",
                (ci) => BuildUserKey(Names.WriteBytesSec, ci + "_"));
    }

    /// <summary>
    /// Each counter here reads only the "_Total" instance, so each is one fixed item built by
    /// BuildCounterItem.
    /// </summary>
    public class Counters_Machine_FileSysDiskActivity : CountersBase
    {
        public enum Names
        {
            FileSysBytesRead,
            FileSysBytesWritten
        }

        internal Counters_Machine_FileSysDiskActivity()
        {
            RegisterCounters(this.FileSysBytesRead);
            RegisterCounters(this.FileSysBytesWritten);
        }

        protected override string UserKeyPrefix()
        {
            return "FileSysDiskAct";
        }

        public IEnumerable<NCounterItem> FileSysBytesRead()
        {
            yield return BuildCounterItem("FileSystem Disk Activity", "FileSystem Bytes Read",
                "_Total", Names.FileSysBytesRead);
        }

        public IEnumerable<NCounterItem> FileSysBytesWritten()
        {
            yield return BuildCounterItem("FileSystem Disk Activity", "FileSystem Bytes Written",
                "_Total", Names.FileSysBytesWritten);
        }
    }
}
