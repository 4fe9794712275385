/*
 * Shared test fixtures: a machine provider, a process provider that can take settings and point at
 * another PID, a consumer that counts rounds, and helpers for the test's own PID, a round's
 * counter keys and waiting for a fresh round. Parallel test runs are turned off for the assembly
 * because the tests share the global trace listeners and the monitor singleton.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Xunit;
using ZENMETRA.Monitoring.Interfaces;
using ZENMETRA.Monitoring.Process;
using ZENMETRA.Monitoring.Types;
using ZENMETRA.Monitoring.Types.Providers;
using ZENMETRA.Monitoring.Types.Settings;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZENMETRA.Monitoring.Tests
{
    class MachineProvider : DefaultMachineInfoProvider
    {
        public override NProcessType ProcessType => NProcessType.Other;
    }

    class ProcessProvider : DefaultProcessInfoProvider
    {
        private readonly int? processID;

        public ProcessProvider(ProcessInfoSettings settings = null, int? processID = null)
            : base(settings ?? new ProcessInfoSettings())
        {
            this.processID = processID;
        }

        /// <summary>
        /// With no PID given, the base PID is used; the tests expect it to be this test process.
        /// </summary>
        public override int ProcessID => processID ?? base.ProcessID;

        public override NProcessType ProcessType => NProcessType.WinNative;
    }

    class CollectingConsumer : INInfoConsumer
    {
        public int Rounds;

        /// <summary>
        /// The count is increased atomically because the test thread reads Rounds while the monitor
        /// delivers rounds.
        /// </summary>
        public void ConsumeProcessInfo(NInfoItem[] infoItems) => Interlocked.Increment(ref Rounds);
    }

    static class Helpers
    {
        public static int OwnPID => System.Diagnostics.Process.GetCurrentProcess().Id;

        public static string[] Keys(NInfoItem item) => item.Counters.Select(c => c.UserKey).ToArray();

        /// <summary>
        /// The monitor's first round that began after time.
        /// </summary>
        public static NInfoItem[] RoundAfter(NProcessMonitor monitor, DateTimeOffset time)
        {
            // Polls every 100 ms for at most 10 s. Given DateTimeOffset.Now, it returns only a
            // round that began after the call, so any provider change made before the call is
            // reflected in it.
            for (var watch = Stopwatch.StartNew(); watch.Elapsed < TimeSpan.FromSeconds(10); Thread.Sleep(100))
            {
                var round = monitor.LastCounterInfo;
                // All items of a round share one LogDateTime, so the first item dates the whole
                // round.
                if (round != null && round[0].LogDateTime > time)
                    return round;
            }
            // Throwing fails the calling test when the monitor produces no new round in time.
            throw new TimeoutException("No round after " + time);
        }
    }
}
