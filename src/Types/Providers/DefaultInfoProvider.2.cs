using ZENMETRA.Common.Utils.Extensions;
using ZENMETRA.Monitoring.Counters;
using ZENMETRA.Monitoring.Interfaces;
using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace ZENMETRA.Monitoring.Types.Providers
{
    /// <summary>
    /// Base for providers: supplies machine and process identity and leaves counter building to
    /// subclasses.
    /// </summary>
    public abstract class DefaultInfoProvider : INInfoProvider
    {
        string fProcessName = System.String.Empty;     

        string fProcessUserName = System.String.Empty;

        /// <summary>
        /// Called on every read of Counters, so subclasses decide whether the list is rebuilt each
        /// time.
        /// </summary>
        protected abstract IEnumerable<NCounterItem> getCounters();

        protected abstract void Internal_InitCounters(Process destProcess);

        public abstract NProcessType ProcessType { get; }

        public abstract Guid ProviderUID { get; }

        public DefaultInfoProvider()
        {
        }

        /// <summary>
        /// Lazy setup path used when counters are asked for before InitCounters was called.
        /// </summary>
        protected void InitCountersForCurrentProcess()
        {
            this.Internal_InitCounters(Process.GetCurrentProcess());
        }

        /// <summary>
        /// No caching here; each access runs getCounters again.
        /// </summary>
        public IEnumerable<NCounterItem> Counters { get { return getCounters(); } }

        public virtual string MachineDomainName { get { return CommonExtensions.GetMachineDomainName(); } }

        public virtual string MachineName { get { return CommonExtensions.GetMachineName(); } }

        public virtual int ProcessID { get { return CommonExtensions.GetCurrentProcessID(); } }

        public virtual string ProcessName
        {
            get
            {
                // Resolved once, then cached; an empty result counts as not assigned and is looked
                // up again next time.
                if (CommonExtensions.NotAssigned(fProcessName))
                {
                    fProcessName = CommonExtensions.GetCurrentProcessName();
                }

                return fProcessName;
            }
        }

        public virtual string ProcessIdentityName
        {
            get
            {
                if (CommonExtensions.NotAssigned(fProcessUserName))
                {
                    fProcessUserName = CommonExtensions.GetCurrentProcessIdentityName();
                }

                return fProcessUserName;
            }
        }

        /// <summary>
        /// Lets a caller point the counters at another process instead of the current one.
        /// </summary>
        public void InitCounters(Process destProcess)
        {
            this.Internal_InitCounters(destProcess);
        }

    }
}
