// Stand-in for the maker's ZENMETRA.Common library, which can't be had: the singleton base that
// NProcessMonitor and NTrace derive from.
using System;

namespace ZENMETRA.Common.Types.Patterns
{
    public abstract class NSingleton<T> where T : class, new()
    {
        private static readonly Lazy<T> instance = new Lazy<T>(() => new T());

        /// <summary>
        /// The one shared instance of T, created on first use.
        /// </summary>
        public static T Instance()
        {
            return instance.Value;
        }
    }
}
