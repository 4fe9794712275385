// Stand-in for the maker's ZENMETRA.Common library, which can't be had: the library's trace,
// written through System.Diagnostics.Trace to whatever listeners the program has added.
using System;
using System.Diagnostics;
using ZENMETRA.Common.Types.Patterns;

namespace ZENMETRA.Common.Utils.Diagnostics.Tracing
{
    public class NTrace : NSingleton<NTrace>
    {
        public void Info(Lazy<string> message, bool flush = false)
        {
            Info(message, null, flush);
        }

        public void Info(Lazy<string> message, Exception ex, bool flush = false)
        {
            Trace.TraceInformation(Text(message.Value, ex));
            if (flush)
                Trace.Flush();
        }

        public void Error(Exception ex, bool flush = false)
        {
            Error(new Lazy<string>(() => ex.Message), ex, flush);
        }

        public void Error(Lazy<string> message, bool flush = false)
        {
            Error(message, null, flush);
        }

        public void Error(Lazy<string> message, Exception ex, bool flush = false)
        {
            Trace.TraceError(Text(message.Value, ex));
            if (flush)
                Trace.Flush();
        }

        private static string Text(string message, Exception ex)
        {
            return ex == null ? message : message + Environment.NewLine + ex;
        }
    }
}
