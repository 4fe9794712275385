/*
 * Base for info providers: derived classes supply the counters, process type and provider id,
 * while machine and process details come from CommonExtensions. Both InitCounters for a given
 * process and InitCountersForCurrentProcess route to the abstract Internal_InitCounters, and
 * Counters calls getCounters afresh on every read without caching.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZENMETRA.Common.Utils.Extensions;
using ZENMETRA.Monitoring.Counters;
using ZENMETRA.Monitoring.Interfaces;

namespace ZENMETRA.Monitoring.Types.Providers
{
    public abstract class DefaultInfoProvider : INInfoProvider
    {
        /// <summary>
        /// Lazily filled caches for ProcessName and ProcessIdentityName; while NotAssigned holds
        /// for the stored value, each read calls CommonExtensions again.
        /// </summary>
        private String fProcessName     = String.Empty;
        private String fProcessUserName = String.Empty;

        public DefaultInfoProvider() : base() { }

        protected abstract IEnumerable<NCounterItem> getCounters();

        protected void InitCountersForCurrentProcess()
        {
            Internal_InitCounters(System.Diagnostics.Process.GetCurrentProcess());
        }

        protected abstract void Internal_InitCounters(System.Diagnostics.Process destProcess);

        public abstract NProcessType ProcessType { get; }

        public abstract Guid ProviderUID { get; }

        public IEnumerable<NCounterItem> Counters { get { return getCounters(); } }

        /// <summary>
        /// Machine name, domain name and process id are fetched on every read, unlike the two
        /// cached names below.
        /// </summary>
        public virtual String MachineDomainName { get { return CommonExtensions.GetMachineDomainName(); } }
        
        public virtual String MachineName { get { return CommonExtensions.GetMachineName(); } }
        
        public virtual Int32 ProcessID { get { return CommonExtensions.GetCurrentProcessID(); } }
        
        public virtual String ProcessName 
        {
            get 
            {
                if (fProcessName.NotAssigned()) 
                {
                    fProcessName = CommonExtensions.GetCurrentProcessName();
                }
                return fProcessName;
            }
        }
        
        public virtual String ProcessIdentityName 
        { 
            get 
            {
                if (fProcessUserName.NotAssigned())
                { 
                    fProcessUserName = CommonExtensions.GetCurrentProcessIdentityName();
                }                
                return fProcessUserName; 
            } 
        }

        /// <summary>
        /// Public entry that lets a caller pick the process instead of the current one.
        /// </summary>
        public void InitCounters(System.Diagnostics.Process destProcess)
        {
            Internal_InitCounters(destProcess);
        }
    }
}
