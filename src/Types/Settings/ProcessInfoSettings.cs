/*
 * Holds seven independent switches that choose which process performance counter groups are
 * collected: I/O data, I/O read, I/O write, thread, peak memory, used memory and processor
 * percentage. A new instance enables only used memory and processor percentage. Nothing here
 * requires any switch to be on, so all seven may be false. It is reached from the monitoring
 * settings through HealthDetailSettings.ProcessInfoSettings.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENMETRA.Common.Localization;
using ZENMETRA.Common.Types.Settings;

namespace ZENMETRA.Monitoring.Types.Settings
{
    /// <summary>
    /// The contract name ServiceProcessInfoSettings differs from the class name, and it is the
    /// contract name that must stay stable for stored data to load.
    /// </summary>
    [DataContract(Name = "ServiceProcessInfoSettings", Namespace = Namespaces.Monitoring)]
    public class ProcessInfoSettings : NSettingsUpdatable<ProcessInfoSettings>
    {
        /// <summary>
        /// Only used memory and processor percentage start enabled. A deserializer that bypasses
        /// this constructor would leave absent members false, turning those two off as well.
        /// </summary>
        public ProcessInfoSettings()
        {
            UseIODataCounters = false;
            UseIOReadCounters = false;
            UseIOWriteCounters = false;
            UseThreadHandleCounters = false;
            UsePeakMemoryCounters = false;
            UseUsedMemoryCounters = true;
            UseProcessorPercentageCounters = true;
        }

        /// <summary>
        /// The three I/O switches are separate, so read or write counters can be gathered without
        /// the data group, and the reverse.
        /// </summary>
        [NSetting(NSettingType.UpdatableSetting, Category = "Genel", Description = "Veri (Data) performans bilgileri toplansın?", SerializeName = "UseIODataCounters", DisplayName = "Veri (Data) bilgileri toplansın")]
        [DataMember]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Collect Data Information?")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Collect Data performance Information?")]
        public bool UseIODataCounters { get; set; }

        [DataMember]
        [NSetting(NSettingType.UpdatableSetting, Category = "Genel", Description = "Okuma performans bilgileri toplansın?", SerializeName = "UseIOReadCounters", DisplayName = "Okuma bilgileri toplansın")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Collect Read Information?")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Collect Read performance Information?")]
        public bool UseIOReadCounters { get; set; }

        [NSetting(NSettingType.UpdatableSetting, Category = "Genel", Description = "Yazma performans bilgileri toplansın?", SerializeName = "UseIOWriteCounters", DisplayName = "Yazma bilgileri toplansın")]
        [DataMember]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Collect Write Information?")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Collect Write performance Information?")]
        public bool UseIOWriteCounters { get; set; }

        [DataMember]
        [NSetting(NSettingType.UpdatableSetting, Category = "Genel", Description = "İş Parçası (Thread) performans bilgileri toplansın?", SerializeName = "UseThreadHandleCounters", DisplayName = "İş Parçası (Thread) bilgileri toplansın")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Collect Thread Information?")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Collect Thread performance Information?")]
        public bool UseThreadHandleCounters { get; set; }

        /// <summary>
        /// Peak and used memory are separate switches, so turning on UsePeakMemoryCounters does not
        /// imply UseUsedMemoryCounters, and the reverse holds too.
        /// </summary>
        [NSetting(NSettingType.UpdatableSetting, Category = "Genel", Description = "Kullanılan en yüksek bellek bilgileri toplansın?", SerializeName = "UsePeakMemoryCounters", DisplayName = "Yüksek bellek bilgilerini topla")]
        [DataMember]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Collect High Memory Information?")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Collect High Memory performance Information")]
        public bool UsePeakMemoryCounters { get; set; }

        /// <summary>
        /// One of the two switches on by default. Clearing it and UseProcessorPercentageCounters
        /// along with the rest leaves no counter group selected.
        /// </summary>
        [DataMember]
        [NSetting(NSettingType.UpdatableSetting, Category = "Genel", Description = "Kullanılan Bellek bilgileri toplansın?", SerializeName = "UseUsedMemoryCounters", DisplayName = "Bellek bilgilerini topla")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Collect Used Memory Information?")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Collect Used Memory performance Information")]
        public bool UseUsedMemoryCounters { get; set; }

        /// <summary>
        /// Defaults to true and, per its descriptions, covers processor use as a percentage.
        /// </summary>
        [DataMember]
        [NSetting(NSettingType.UpdatableSetting, Category = "Genel", Description = "Kullanılan işlemci yüzde bilgileri toplansın?", SerializeName = "UseProcessorPercentageCounters", DisplayName = "İşlemci bilgileri toplansın")]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Collect Processor Information?")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Collect Processor performance Information")]
        public bool UseProcessorPercentageCounters { get; set; }
    }
}
