// Stand-in for the maker's ZENMETRA.Common library, which can't be had: finds a process's
// instance in the "Process" counter category of this host, where Mono names instances "PID/name".
using System;
using System.Diagnostics;
using System.Linq;
using ZENMETRA.Common.Utils.Extensions;

namespace ZENMETRA.Common.Utils.Diagnostics.Counters
{
    public static class PerfCounterUtils
    {
        /// <summary>
        /// Throws InvalidOperationException for a null or exited process, or one the category
        /// does not list.
        /// </summary>
        public static string GetCounterInstanceName(this Process process)
        {
            if (process.NotAssigned() || process.ProcessHasExited())
                throw new InvalidOperationException();
            string prefix = process.Id + "/";
            string name = new PerformanceCounterCategory("Process").GetInstanceNames()
                .FirstOrDefault(n => n.StartsWith(prefix, StringComparison.Ordinal));
            if (name.NotAssigned())
                throw new InvalidOperationException();
            return name;
        }
    }
}
