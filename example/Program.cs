/*
 * Runs the monitoring library on this machine and on one process, then prints what it collects to
 * the console. Main picks the process from an optional PID argument, or uses the current process.
 * It starts the shared monitor with a machine provider, a process provider and a printing
 * consumer, which receives each round as the monitor delivers it. After a short wait, Main prints
 * the monitor's last round itself, stops the monitor and reports any start or stop error.
 */
using System;
using System.Diagnostics;
using System.Threading;
using ZENMETRA.Monitoring.Interfaces;
using ZENMETRA.Monitoring.Process;
using ZENMETRA.Monitoring.Types;
using ZENMETRA.Monitoring.Types.Providers;
using ZENMETRA.Monitoring.Types.Settings;

namespace ZENMETRA.Monitoring.Example
{
    /// <summary>
    /// The machine's processor and memory counters.
    /// </summary>
    class MachineProvider : DefaultMachineInfoProvider
    {
        public override NProcessType ProcessType => NProcessType.Other;
    }

    /// <summary>
    /// Processor time, working set, thread and handle count of one process.
    /// </summary>
    class ProcessProvider : DefaultProcessInfoProvider
    {
        private readonly System.Diagnostics.Process process;

        /// <summary>
        /// The process is held so that ProcessID and ProcessName can read it on every access.
        /// Passing UseThreadHandleCounters adds thread and handle counts to the default processor
        /// and memory counters.
        /// </summary>
        public ProcessProvider(System.Diagnostics.Process process)
            : base(new ProcessInfoSettings { UseThreadHandleCounters = true })
        {
            this.process = process;
        }

        public override NProcessType ProcessType => NProcessType.WinNative;

        public override int ProcessID => process.Id;

        public override string ProcessName => process.ProcessName;
    }

    /// <summary>
    /// The monitor hands each round to ConsumeProcessInfo. Print is static so that Main can reuse
    /// it for LastCounterInfo without a consumer instance.
    /// </summary>
    class PrintingConsumer : INInfoConsumer
    {
        public void ConsumeProcessInfo(NInfoItem[] infoItems)
        {
            Console.WriteLine("Round of " + infoItems.Length + " items:");
            Print(infoItems);
        }

        public static void Print(NInfoItem[] infoItems)
        {
            foreach (var item in infoItems)
            {
                Console.WriteLine("  " + item.ProcessID + " " + item.ProcessName);
                // Each counter is shown raw and formatted; the tests see formats such as "12.5%"
                // for processor use and "2048 KB" for memory.
                foreach (var counter in item.Counters)
                    Console.WriteLine("    " + counter.UserKey + " = " + counter.Value + " (" + counter.FormattedValue + ")");
            }
        }
    }

    static class Program
    {
        /// <summary>
        /// Watches the machine and this process, or the process whose PID is the first argument.
        /// </summary>
        static void Main(string[] args)
        {
            // Sends the library's trace messages, including the reasons a start fails, to the
            // console.
            Trace.Listeners.Add(new ConsoleTraceListener());
            // Process must be written in full because the enclosing ZENMETRA.Monitoring namespace
            // contains a Process namespace, and that name would be found first. An argument that
            // is not a number throws FormatException, and a PID with no running process throws
            // ArgumentException, both before the monitor starts.
            var process = args.Length > 0 ? System.Diagnostics.Process.GetProcessById(int.Parse(args[0])) : System.Diagnostics.Process.GetCurrentProcess();
            var monitor = NProcessMonitor.Instance();
            monitor.Start(new INInfoProvider[] { new MachineProvider(), new ProcessProvider(process) },
                new INInfoConsumer[] { new PrintingConsumer() });
            // Gives the monitor time to deliver rounds to the consumer before Main reads the last
            // one.
            Thread.Sleep(TimeSpan.FromSeconds(3.5));
            Console.WriteLine("LastCounterInfo:");
            // LastCounterInfo is null until a round exists and again after Stop, so an empty array
            // keeps Print's loop from failing.
            PrintingConsumer.Print(monitor.LastCounterInfo ?? new NInfoItem[0]);
            monitor.Stop();
            // Start records a refused start here instead of throwing, so this is the only place
            // such an error shows.
            if (monitor.StartStopError != null)
                Console.WriteLine("StartStopError: " + monitor.StartStopError);
        }
    }
}
