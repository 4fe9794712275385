/*
 * Tests monitoring data types: counter lookup by key on info items, deep cloning, DataContract
 * round trips of items and health settings, resource text formatting, and the thread a custom task
 * scheduler runs work on. A shared helper serializes a value to memory, keeps the XML text and
 * reads the value back, so a test can check both the written form and the restored object. A
 * factory builds one fixed item that the first two tests reuse.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZENMETRA.Monitoring.Counters;
using ZENMETRA.Monitoring.Process.Scheduler;
using ZENMETRA.Monitoring.Resource;
using ZENMETRA.Monitoring.Types;
using ZENMETRA.Monitoring.Types.Settings;

namespace ZENMETRA.Monitoring.Tests
{
    public class TypesTests
    {
        /// <summary>
        /// Writes the value into a memory stream, decodes the bytes as UTF-8 for the xml output,
        /// then rewinds to position 0 before reading; without the rewind ReadObject would start at
        /// the end of the written data.
        /// </summary>
        static T RoundTrip<T>(T value, out string xml)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                xml = System.Text.Encoding.UTF8.GetString(stream.ToArray());
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        /// <summary>
        /// Key "b" is added twice, with values 2 then 3, so lookups can show which duplicate is
        /// found; only "a" gets a formatted value.
        /// </summary>
        static NInfoItem Item()
        {
            var item = new NInfoItem { ProcessID = 42, ProcessName = "p", ProcessType = NProcessType.WAS };
            item.Counters.Add(new NCounterItemValue { UserKey = "a", Value = 1, FormattedValue = "1 KB" });
            item.Counters.Add(new NCounterItemValue { UserKey = "b", Value = 2 });
            item.Counters.Add(new NCounterItemValue { UserKey = "b", Value = 3 });
            return item;
        }

        [Fact]
        public void InfoItemLooksUpByUserKeyAndClonesDeeply()
        {
            var item = Item();
            // With the duplicate key the indexer must give the first match, 2 and not 3, and an
            // unknown key must give null rather than throw.
            Assert.Equal(2, item["b"].Value);
            Assert.Null(item["c"]);

            var clone = (NInfoItem)item.Clone();
            // Changing the clone's counter must leave the original at 1, which shows the counters
            // are copied, not shared.
            clone["a"].Value = 9;
            Assert.Equal(1, item["a"].Value);
            // The last entry, 3, shows the clone keeps both duplicate "b" counters.
            Assert.Equal(new object[] { 42, "p", NProcessType.WAS, item.LogDateTime, "1 KB", 3 },
                new object[] { clone.ProcessID, clone.ProcessName, clone.ProcessType, clone.LogDateTime, clone["a"].FormattedValue, clone.Counters.Count });
        }

        [Fact]
        public void InfoItemSurvivesADataContractRoundTrip()
        {
            var item = Item();
            var copy = RoundTrip(item, out _);
            Assert.Equal(item.LogDateTime, copy.LogDateTime);
            Assert.Equal(NProcessType.WAS, copy.ProcessType);
            // Values must come back as 1, 2, 3, so counter order survives serialization.
            Assert.Equal(new[] { 1f, 2f, 3f }, copy.Counters.ConvertAll(c => c.Value));
            Assert.Equal("1 KB", copy["a"].FormattedValue);
        }

        [Fact]
        public void SettingsHaveTheirDefaultsAndSurviveADataContractRoundTrip()
        {
            var settings = new HealthSettings();
            Assert.False(settings.EnableMonitoring);
            var details = settings.Details;
            Assert.Equal(new object[] { false, "HealthTemp", 5, false, 6 },
                new object[] { details.ExternalProcessObservation, details.HealthLogPath, details.PullIntervalSecs, details.Durable, details.AvgValueCollectionSize });
            var process = details.ProcessInfoSettings;
            Assert.Equal(new[] { false, false, false, false, false, true, true },
                new[] { process.UseIODataCounters, process.UseIOReadCounters, process.UseIOWriteCounters, process.UseThreadHandleCounters,
                    process.UsePeakMemoryCounters, process.UseUsedMemoryCounters, process.UseProcessorPercentageCounters });

            // One value is changed at each nesting level, so the round trip shows the root, the
            // details and the process settings are all written.
            settings.EnableMonitoring = true;
            details.PullIntervalSecs = 10;
            process.UseIOWriteCounters = true;
            var copy = RoundTrip(settings, out string xml);
            // The root element is named ServiceHealthSettings rather than after the class.
            Assert.StartsWith("<ServiceHealthSettings ", xml);
            Assert.Contains("<ProcessInfoSettings>", xml);
            Assert.True(copy.EnableMonitoring);
            Assert.Equal(10, copy.Details.PullIntervalSecs);
            Assert.True(copy.Details.ProcessInfoSettings.UseIOWriteCounters);
            // An untouched flag must stay false after the round trip.
            Assert.False(copy.Details.ProcessInfoSettings.UseIOReadCounters);
        }

        [Fact]
        public void TranslateGivesTheFormattedResourceText()
        {
            // The three arguments fill the category, name and instance slots in that order.
            Assert.Equal("Invalid process for counter type: Category=Process; Name=Working Set; Instance=1/x.",
                MonitoringResources.OprInvalidProcessForCounterNotFound.Translate(false, "Process", "Working Set", "1/x").Value);
            // With true the text is matched only at its end, since other text comes before it.
            Assert.EndsWith(" Process 7 for provider not found.", MonitoringResources.ProcessWPIDForProviderNotFound.Translate(true, 7).Value);
            Assert.Equal("Health Settings", MonitoringResources.HealthSettings.Translate(false).Value);
        }

        [Fact]
        public async Task SchedulerRunsATaskOnABackgroundThreadAtItsPriority()
        {
            // Records the running thread and its properties from inside the task, so the test
            // thread can check them afterwards.
            var ran = new TaskCompletionSource<(Thread, bool, ThreadPriority)>();
            var scheduler = new NProcessMonitorScheduler { Priority = ThreadPriority.BelowNormal };
            _ = Task.Factory.StartNew(() => ran.SetResult((Thread.CurrentThread, Thread.CurrentThread.IsBackground, Thread.CurrentThread.Priority)),
                CancellationToken.None, TaskCreationOptions.None, scheduler);
            // Waits at most 5 seconds, so a scheduler that never runs the task fails the test
            // instead of hanging it.
            Assert.Same(ran.Task, await Task.WhenAny(ran.Task, Task.Delay(5000)));
            var (thread, background, priority) = await ran.Task;
            Assert.NotSame(Thread.CurrentThread, thread);
            Assert.True(background);
            Assert.Equal(ThreadPriority.BelowNormal, priority);
        }
    }
}
