/*
 * Tests the monitor's life cycle and rounds. They check that start is refused for bad providers,
 * that Stop and Abort end delivery, and that each consumer gets every round. They also check that
 * LastCounterInfo is a copy, and that providers can be added, replaced and removed while the
 * monitor runs. Most tests use a fresh NProcessMonitor and stop it in finally, so a failed
 * assertion does not leave collection running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using ZENMETRA.Monitoring.Interfaces;
using ZENMETRA.Monitoring.Process;
using ZENMETRA.Monitoring.Types;
using ZENMETRA.Monitoring.Types.Settings;
using static ZENMETRA.Monitoring.Tests.Helpers;

namespace ZENMETRA.Monitoring.Tests
{
    public class MonitorTests
    {
        [Fact]
        public void StartIsRefusedWithoutProviders()
        {
            var monitor = new NProcessMonitor();
            // Start does not throw on bad input; it stores the error in StartStopError and leaves
            // the monitor stopped.
            monitor.Start(null);
            Assert.IsType<ArgumentNullException>(monitor.StartStopError);
            Assert.False(monitor.IsStarted());

            // An empty array and an array holding only null are both refused with the same
            // message.
            foreach (var providers in new[] { new INInfoProvider[0], new INInfoProvider[] { null } })
            {
                monitor = new NProcessMonitor();
                monitor.Start(providers);
                Assert.Contains("At least one implementation of INInfoProvider must be supplied", monitor.StartStopError.Message);
                Assert.False(monitor.IsStarted());
            }
        }

        [Fact]
        public void StartIsRefusedWhenNoProviderGivesCounters()
        {
            // The trace output is captured because the reason each provider failed appears only
            // there, not in StartStopError.
            var trace = new StringWriter();
            var listener = new TextWriterTraceListener(trace);
            Trace.Listeners.Add(listener);
            var monitor = new NProcessMonitor();
            var noCounters = new ProcessInfoSettings { UseUsedMemoryCounters = false, UseProcessorPercentageCounters = false };
            // Neither provider yields counters: no process has PID int.MaxValue, and the second
            // provider has both default counter types switched off. Start therefore fails as a
            // whole, and the trace shows each provider's own reason and the shutdown of
            // collection.
            monitor.Start(new INInfoProvider[] { new ProcessProvider(processID: int.MaxValue), new ProcessProvider(noCounters) },
                new INInfoConsumer[] { new CollectingConsumer() });
            // The listener is removed before asserting so that a failure here does not leave it
            // attached for later tests.
            Trace.Listeners.Remove(listener);
            Assert.Contains("Error while initializing the counter list", monitor.StartStopError.Message);
            Assert.False(monitor.IsStarted());
            Assert.Null(monitor.LastCounterInfo);
            Assert.Contains("Process " + int.MaxValue + " for provider not found.", trace.ToString());
            Assert.Contains("At least one of the ProcessProvider counter types must be enabled.", trace.ToString());
            Assert.Contains("Collections stopped.", trace.ToString());
        }

        [Fact]
        public void StopAndAbortEndAStartedMonitor()
        {
            var monitor = new NProcessMonitor();
            var consumer = new CollectingConsumer();
            // The same monitor is started twice, ended once by Stop and once by Abort, which also
            // shows it can be restarted after either.
            foreach (Action<NProcessMonitor> end in new Action<NProcessMonitor>[] { m => m.Stop(), m => m.Abort() })
            {
                monitor.Start(new INInfoProvider[] { new ProcessProvider() }, new INInfoConsumer[] { consumer });
                Assert.True(monitor.IsStarted());
                // Waits for a delivered round so that the monitor is actively collecting when it
                // is ended.
                RoundAfter(monitor, DateTimeOffset.Now);
                end(monitor);
                Assert.False(monitor.IsStarted());
                int rounds = consumer.Rounds;
                Thread.Sleep(1500);
                // An unchanged count 1.5 s after ending shows that no round reaches consumers
                // after Stop or Abort.
                Assert.Equal(rounds, consumer.Rounds);
            }
            Assert.Null(monitor.StartStopError);
        }

        [Fact]
        public void RoundsReachEveryConsumerWithEachProvidersOwnCounters()
        {
            // Uses the shared singleton, so the finally block must stop it for later use.
            var monitor = NProcessMonitor.Instance();
            var first = new CollectingConsumer();
            var second = new CollectingConsumer();
            var failing = new FailingConsumer();
            monitor.Start(new INInfoProvider[] { new MachineProvider(), new ProcessProvider() },
                new INInfoConsumer[] { first, failing, second });
            try
            {
                var round = RoundAfter(monitor, DateTimeOffset.Now);
                Assert.Equal(2, round.Length);
                // The machine provider reports the test process's PID too, so both items carry
                // OwnPID.
                Assert.All(round, item => Assert.Equal(OwnPID, item.ProcessID));
                // The provider items of one round share a single timestamp.
                Assert.Single(round.Select(item => item.LogDateTime).Distinct());
                Assert.Equal(new[] { "Processor_Usage", "Processor_Interrupts", "Processor_DPCsQueued", "Memory_AvailableMBytes",
                    "Memory_CommittedBytes", "Memory_CommitedBytesInUse", "Memory_CommitLimit", "Memory_PagingFileUsage",
                    "Memory_PagingFileUsagePeak" }, Keys(round[0]));
                Assert.Equal(new[] { "Process_CpuUsage", "Process_MemoryUsage" }, Keys(round[1]));
                // The pattern accepts plain and exponent forms, such as "12.5%" or "1E-05%".
                Assert.Matches(@"^[\d.E+-]+%$", round[1]["Process_CpuUsage"].FormattedValue);
                Assert.Matches(@"^[\d.E+]+ KB$", round[1]["Process_MemoryUsage"].FormattedValue);
                Assert.True(round[1]["Process_MemoryUsage"].Value > 0);
                RoundAfter(monitor, DateTimeOffset.Now);
                Thread.Sleep(300);
                // The failing consumer sits between the other two, and all three keep receiving
                // rounds. So a consumer's exception neither blocks the consumers after it nor ends
                // later rounds.
                Assert.True(first.Rounds >= 2 && second.Rounds >= 2 && failing.Rounds >= 2);
            }
            finally
            {
                monitor.Stop();
            }
        }

        [Fact]
        public void LastCounterInfoIsACopyOfTheLastRoundWhileRunning()
        {
            var monitor = new NProcessMonitor();
            Assert.Null(monitor.LastCounterInfo);
            monitor.Start(new INInfoProvider[] { new ProcessProvider() });
            var round = RoundAfter(monitor, DateTimeOffset.Now);
            // Clearing the returned round does not affect the next read, which still has two
            // counters, so each read hands out a copy.
            round[0].Counters.Clear();
            Assert.Equal(2, monitor.LastCounterInfo[0].Counters.Count);
            monitor.Stop();
            Assert.Null(monitor.LastCounterInfo);
        }

        [Fact]
        public void AddOrUpdateInfoProviderReplacesTheSameUIDAndAddsAnother()
        {
            var monitor = new NProcessMonitor();
            monitor.Start(new INInfoProvider[] { new MachineProvider() });
            try
            {
                monitor.AddOrUpdateInfoProvider(new ProcessProvider());
                var round = RoundAfter(monitor, DateTimeOffset.Now);
                Assert.Equal(2, round.Length);

                // A second ProcessProvider for the same process replaces the first rather than
                // joining it. The round stays at two items, now carrying the thread and handle
                // counters of the new settings.
                monitor.AddOrUpdateInfoProvider(new ProcessProvider(new ProcessInfoSettings { UseThreadHandleCounters = true }));
                round = RoundAfter(monitor, DateTimeOffset.Now);
                Assert.Equal(2, round.Length);
                Assert.Equal(new[] { "Process_CpuUsage", "Process_MemoryUsage", "Process_ThreadCount", "Process_HandleCount" }, Keys(round[1]));
                Assert.True(round[1]["Process_ThreadCount"].Value > 0);
            }
            finally
            {
                monitor.Stop();
            }
        }

        [Fact]
        public void AnotherProcessIsWatchedBesideOwnAndProvidersAreRemoved()
        {
            // A child process gives a second PID to watch; it is killed in finally.
            var child = System.Diagnostics.Process.Start("sleep", "60");
            var monitor = new NProcessMonitor();
            try
            {
                monitor.Start(new INInfoProvider[] { new MachineProvider(), new ProcessProvider(processID: child.Id), new ProcessProvider() });
                var round = RoundAfter(monitor, DateTimeOffset.Now);
                // Items come in the order the providers were given.
                Assert.Equal(new[] { OwnPID, child.Id, OwnPID }, round.Select(item => item.ProcessID));
                round = RoundAfter(monitor, round[0].LogDateTime);
                Assert.All(round.Skip(1), item => Assert.Equal(2, item.Counters.Count));

                // Removal by the base type matches nothing, because the registered provider is the
                // derived MachineProvider. An unknown PID is also ignored, so all three items
                // remain.
                monitor.RemoveInfoProviderByPID(OwnPID, typeof(ZENMETRA.Monitoring.Types.Providers.DefaultMachineInfoProvider));
                monitor.RemoveInfoProvidersByPID(int.MaxValue);
                Assert.Equal(3, RoundAfter(monitor, DateTimeOffset.Now).Length);

                // With the exact type only the machine provider goes; the other provider for the
                // same PID stays.
                monitor.RemoveInfoProviderByPID(OwnPID, typeof(MachineProvider));
                Assert.Equal(new[] { child.Id, OwnPID }, RoundAfter(monitor, DateTimeOffset.Now).Select(item => item.ProcessID));

                // Removing by PID drops every provider of the child.
                monitor.RemoveInfoProvidersByPID(child.Id);
                Assert.Equal(new[] { OwnPID }, RoundAfter(monitor, DateTimeOffset.Now).Select(item => item.ProcessID));
            }
            finally
            {
                monitor.Stop();
                child.Kill();
            }
        }

        /// <summary>
        /// Counts each call before throwing, so the test can see that it kept being called after
        /// failing.
        /// </summary>
        class FailingConsumer : INInfoConsumer
        {
            public int Rounds;

            public void ConsumeProcessInfo(NInfoItem[] infoItems)
            {
                Interlocked.Increment(ref Rounds);
                throw new InvalidOperationException("consumer failure");
            }
        }
    }
}
