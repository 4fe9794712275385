/*
 * Chooses which process counters a provider hands to its collector. Seven Use switches, read from
 * a ProcessInfoSettings object unless a subclass overrides them, decide which factory methods of
 * Counters_Process_Common are called. The factory is created in Internal_InitCounters for a given
 * process, or through InitCountersForCurrentProcess when enumeration starts with none in place.
 * Every subclass reports the same fixed ProviderUID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZENMETRA.Monitoring.Types.Counters.Process;
using ZENMETRA.Monitoring.Types.Settings;
using ZENMETRA.Common.Utils.Extensions;
using ZENMETRA.Monitoring.Counters;

namespace ZENMETRA.Monitoring.Types.Providers
{
    /// <summary>
    /// Bu abstract sınıf, Default process collector identifier classların oluşturulması için
    /// gerekli olan baz özellikleri sağlar. Identifier için kullanılacak
    /// counter*ların belirlenmesi için gerekli settings, counter*ları oluşturur.
    /// </summary>
    public abstract class DefaultProcessInfoProvider : DefaultInfoProvider
    {
        public ProcessInfoSettings fSettings;

        /// <summary>
        /// Without arguments a new ProcessInfoSettings is used, so the switches take whatever that
        /// type defaults to.
        /// </summary>
        public DefaultProcessInfoProvider() : this(new ProcessInfoSettings())
        {
        }
		public DefaultProcessInfoProvider(ProcessInfoSettings settings)
            : base()
        {
            fSettings = settings;
        }

        /// <summary>
        /// The switches are virtual so a subclass can fix one regardless of settings. Each read
        /// goes to fSettings, so later changes to that object take effect on the next enumeration.
        /// </summary>
        protected virtual bool UseIODataCounters
        {
            get { return fSettings.UseIODataCounters; }
        }

        protected virtual bool UseIOReadCounters
        {
            get { return fSettings.UseIOReadCounters; }
        }

        protected virtual bool UseIOWriteCounters
        {
            get { return fSettings.UseIOWriteCounters; }
        }

        protected virtual bool UseThreadHandleCounters
        {
            get { return fSettings.UseThreadHandleCounters; }
        }

        protected virtual bool UsePeakMemoryCounters
        {
            get { return fSettings.UsePeakMemoryCounters; }
        }

        protected virtual bool UseUsedMemoryCounters
        {
            get { return fSettings.UseUsedMemoryCounters; }
        }

        protected virtual bool UseProcessorPercentageCounters
        {
            get { return fSettings.UseProcessorPercentageCounters; }
        }

        /// <summary>
        /// Info Collector tarafindan consume edilecek olan counter'lerin referanslari
        /// CounterItems collectioni icinde gonderilmelidir.
        /// </summary>
        protected override IEnumerable<NCounterItem> getCounters()
        {
            // getCounters is an iterator, so this check and any initialisation run when
            // enumeration begins, not when the method is called.
            if (Process.NotAssigned())
            {
                InitCountersForCurrentProcess();
            }
            // Items come out in a fixed order. With every switch on there are 12: one processor
            // counter, one working set counter, two peaks, thread and handle counts, and three
            // pairs of IO counters.
            if (UseProcessorPercentageCounters)
            {
                yield return Process.Processor_Percentage();
            }
            if (UseUsedMemoryCounters)
            {
                yield return Process.UsedMemory_InKB();
            }
            if (UsePeakMemoryCounters)
            {
                yield return Process.VirtualMemoryPeak_InKB();
                yield return Process.PageFilePeak_InKB();
            }
            if (UseThreadHandleCounters)
            {
                yield return Process.Thread_Count();
                yield return Process.Handle_Count();
            }
            if (UseIODataCounters)
            {
                yield return Process.IO.DataBytes_PerSec();
                yield return Process.IO.DataOperation_PerSec();
            }
            if (UseIOReadCounters)
            {
                yield return Process.IO.ReadBytes_PerSec();
                yield return Process.IO.ReadOperation_PerSec();
            }
            if (UseIOWriteCounters)
            {
                yield return Process.IO.WriteBytes_PerSec();
                yield return Process.IO.WriteOperation_PerSec();
            }
        }

        /// <summary>
        /// Her monitorlenecek process icin, provider'larca olusturulmalidir
        /// </summary>
        /// <param name="destProcess">PID degeri degil, referansi gonderilmelidir.</param>
        protected override void Internal_InitCounters(System.Diagnostics.Process destProcess)
        {
            // Process has a private setter, and this is the only assignment to it in the class.
            // The process reference itself is passed on, not a PID.
            Process = new Counters_Process_Common(destProcess);
        }

		public sealed override Guid ProviderUID
		{
			get {
				// A new Guid is built on each read but always with the same value. The property is
				// sealed, so no subclass can report a different one.
				return new Guid("ea186779-ef36-4605-9c0f-29828108b232");
			}
		}

        /// <summary>
        /// This property stays null until Internal_InitCounters runs.
        /// </summary>
        protected Counters_Process_Common Process { get; private set; }
    }
}
