/*
 * Describes file-system bytes read and written as counters: the constructor hands both
 * item-producing methods to the base class, and each method yields one item for the "_Total"
 * instance of "FileSystem Disk Activity", keyed by its matching enum value.
 */
using System.Collections.Generic;
using ZENMETRA.Monitoring.Counters;

namespace ZENMETRA.Monitoring.Types.Counters.Machine.Disk
{
    public class Counters_Machine_FileSysDiskActivity : CountersBase
    {
        public enum Names
        {
            FileSysBytesRead,
            FileSysBytesWritten
        }

        internal Counters_Machine_FileSysDiskActivity() :
            base()
        {
            RegisterCounters(FileSysBytesRead);
            RegisterCounters(FileSysBytesWritten);
        }

        protected override string UserKeyPrefix() => "FileSysDiskAct";

        public IEnumerable<NCounterItem> FileSysBytesRead()
        {
            // The two trailing empty strings are passed unchanged; only the counter name and enum
            // key differ between the two methods.
            yield return BuildCounterItem("FileSystem Disk Activity", "FileSystem Bytes Read", "_Total", Names.FileSysBytesRead, "", "");
        }

        public IEnumerable<NCounterItem> FileSysBytesWritten()
        {
            yield return BuildCounterItem("FileSystem Disk Activity", "FileSystem Bytes Written", "_Total", Names.FileSysBytesWritten, "", "");
        }
    }
}
