/*
 * Checks which counters a provider lists for each ProcessInfoSettings flag and each machine group
 * switch. Counter keys are compared in order, so a change in the order of registration fails these
 * tests.
 */
using System.Linq;
using Xunit;
using ZENMETRA.Monitoring.Types.Settings;
using static ZENMETRA.Monitoring.Tests.Helpers;

namespace ZENMETRA.Monitoring.Tests
{
    public class ProviderTests
    {
        [Fact]
        public void EachProcessInfoSettingsFlagAddsItsCounters()
        {
            // With both default flags off no counters remain, so processor and memory are the
            // defaults.
            var none = new ProcessInfoSettings { UseUsedMemoryCounters = false, UseProcessorPercentageCounters = false };
            Assert.Empty(new ProcessProvider(none).Counters);

            var expected = new (System.Action<ProcessInfoSettings> flag, string[] keys)[]
            {
                (s => s.UseProcessorPercentageCounters = true, new[] { "Process_CpuUsage" }),
                (s => s.UseUsedMemoryCounters = true, new[] { "Process_MemoryUsage" }),
                (s => s.UsePeakMemoryCounters = true, new[] { "Process_VirtualMemoryUsagePeak", "Process_PagedMemoryUsagePeak" }),
                (s => s.UseThreadHandleCounters = true, new[] { "Process_ThreadCount", "Process_HandleCount" }),
                (s => s.UseIODataCounters = true, new[] { "ProcessIO_Data", "ProcessIO_DataOpr" }),
                (s => s.UseIOReadCounters = true, new[] { "ProcessIO_Read", "ProcessIO_ReadOpr" }),
                (s => s.UseIOWriteCounters = true, new[] { "ProcessIO_Write", "ProcessIO_WriteOpr" }),
            };
            foreach (var (flag, keys) in expected)
            {
                // Each flag is set alone on top of the empty settings, so the keys compared are
                // that flag's only.
                var settings = new ProcessInfoSettings { UseUsedMemoryCounters = false, UseProcessorPercentageCounters = false };
                flag(settings);
                var counters = new ProcessProvider(settings).Counters.ToList();
                Assert.Equal(keys, counters.Select(c => c.UserKey));
                // Each counter's instance begins with the test process's PID and a slash.
                Assert.All(counters, c => Assert.StartsWith(OwnPID + "/", c.Instance));
            }
        }

        [Fact]
        public void MachineSwitchesChooseCounterGroups()
        {
            // Takes each key's group, the text before its first underscore, in order of first
            // appearance. For example, "Memory_CommitLimit" gives "Memory".
            string[] Prefixes(MachineProvider provider) =>
                provider.Counters.Select(c => c.UserKey.Substring(0, c.UserKey.IndexOf('_'))).Distinct().ToArray();

            Assert.Equal(new[] { "Processor", "Memory" }, Prefixes(new MachineProvider()));
            // Memory stays on by default while processor counters are switched off and the disk
            // and network groups are switched on.
            Assert.Equal(new[] { "Memory", "FileSysDiskAct", "NetProblems" }, Prefixes(new OtherGroupsProvider()));
            Assert.Contains("NetProblems_WFPv4PackDiscard", new OtherGroupsProvider().Counters.Select(c => c.UserKey));
        }

        class OtherGroupsProvider : MachineProvider
        {
            protected override bool UseProcessorCounters => false;
            protected override bool UseFileSysDiskCounters => true;
            protected override bool UseNetworkProblemsCounters => true;
        }
    }
}
