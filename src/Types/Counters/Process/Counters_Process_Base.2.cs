using System;
using System.Diagnostics;
using ZENMETRA.Common.Utils.Extensions;
using ZENMETRA.Common.Utils.Diagnostics.Counters;

namespace ZENMETRA.Monitoring.Types.Counters.Process
{
    /// <summary>
    /// The base class used by all specific process counters sections (I.e Process IO counters).
    /// </summary>
    public abstract class Counters_Process_Base : CountersBase
    {
        private System.Diagnostics.Process fDestProcess;
        private string fInstanceName = string.Empty;

        /// <summary>
        /// Default constructor - NOTHING to private
        /// </summary>
        /// <param name="destProcess">Destination Process OS instance</param>
        public Counters_Process_Base(System.Diagnostics.Process destProcess)
        {
            // The process is required here because every counter built by the derived classes
            // reads its instance name from it. A null fails at construction rather than at the
            // first counter request.
            if (destProcess.NotAssigned())
                throw new ArgumentNullException("destProcess");

            this.fDestProcess = destProcess;

        }

        /// <summary>
        /// Gets the Counter instance name that exists for this process within the node
        /// </summary>
        /// <returns></returns>
        public string GetCounterInstanceName()
        {
            // Counter instance names exist only while the process is running, so an exited or
            // missing process throws before any lookup is tried.
            if (
                this.fDestProcess.NotAssigned() || 
                this.fDestProcess.ProcessHasExited(false))
                throw new InvalidOperationException();

            // The instance name is looked up once and cached, and later calls reuse it. The cache
            // is only filled when the name is assigned, so an unassigned result is looked up again
            // on the next call.
            return this.fInstanceName.Assigned() 
                ? this.fInstanceName 
                : this.fInstanceName = PerfCounterUtils.GetCounterInstanceName(this.fDestProcess);
        }
    }
}
