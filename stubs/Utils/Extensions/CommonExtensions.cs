// Stand-in for the maker's ZENMETRA.Common library, which can't be had: the common extensions
// that the monitoring files call.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Principal;

namespace ZENMETRA.Common.Utils.Extensions
{
    public static class CommonExtensions
    {
        /// <summary>
        /// Null is not assigned, and neither is an empty string.
        /// </summary>
        public static bool Assigned(this object value)
        {
            return value is string text ? text.Length > 0 : value != null;
        }

        public static bool NotAssigned(this object value)
        {
            return !value.Assigned();
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items)
        {
            return items == null || !items.Any();
        }

        /// <summary>
        /// The live process with this id, or null when there is none.
        /// </summary>
        public static Process GetRunningProcess(this int processID)
        {
            try
            {
                var process = Process.GetProcessById(processID);
                return process.ProcessHasExited() ? null : process;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// exitedIfUnknown is the answer when the process can't be asked.
        /// </summary>
        public static bool ProcessHasExited(this Process process, bool exitedIfUnknown = false)
        {
            try
            {
                return process.HasExited;
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is Win32Exception)
            {
                return exitedIfUnknown;
            }
        }

        /// <summary>
        /// True when the exception, or one that it wraps, is a T.
        /// </summary>
        public static bool ActualExceptionIs<T>(this Exception ex) where T : Exception
        {
            if (ex is AggregateException aggregate)
                return aggregate.InnerExceptions.Any(inner => inner.ActualExceptionIs<T>());
            for (; ex != null; ex = ex.InnerException)
                if (ex is T)
                    return true;
            return false;
        }

        public static string GetMachineName()
        {
            return Environment.MachineName;
        }

        public static string GetMachineDomainName()
        {
            return IPGlobalProperties.GetIPGlobalProperties().DomainName;
        }

        public static int GetCurrentProcessID()
        {
            return Process.GetCurrentProcess().Id;
        }

        public static string GetCurrentProcessName()
        {
            return Process.GetCurrentProcess().ProcessName;
        }

        public static string GetCurrentProcessIdentityName()
        {
            return WindowsIdentity.GetCurrent().Name;
        }
    }
}
