/*
 * Holds the process whose performance-counter instance name is looked up once through
 * PerfCounterUtils and then cached. Constructing with an unassigned process throws. Asking for the
 * name after the process has exited throws InvalidOperationException, even when a cached value
 * exists.
 */
using System;
using System.Diagnostics;
using ZENMETRA.Common.Utils.Extensions;
using ZENMETRA.Common.Utils.Diagnostics;
using ZENMETRA.Common.Utils.Diagnostics.Counters;
using ZENMETRA.Monitoring.Counters;

namespace ZENMETRA.Monitoring.Types.Counters.Process
{
    public abstract class Counters_Process_Base : CountersBase
    {
        private System.Diagnostics.Process fDestProcess = null;

        private String fInstanceName = String.Empty;

        public Counters_Process_Base(System.Diagnostics.Process destProcess)
        {
            if (destProcess.NotAssigned()) throw new ArgumentNullException("destProcess");
            fDestProcess = destProcess;
        }

        public String GetCounterInstanceName()
        {
            if (fDestProcess.NotAssigned() || fDestProcess.ProcessHasExited(false)) throw new InvalidOperationException();
            if (fInstanceName.Assigned()) return fInstanceName;
            return fInstanceName = PerfCounterUtils.GetCounterInstanceName(fDestProcess);
        }
    }
}
