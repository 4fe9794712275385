/*
 * Root of the health monitoring settings: a master switch plus a Details object holding the
 * interval, averaging and counter choices. The validation scripts in HealthDetailSettings reach
 * their values through this root as HealthSettings.Details.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENMETRA.Common.Localization;
using ZENMETRA.Common.Types.Settings;

namespace ZENMETRA.Monitoring.Types.Settings
{
    /// <summary>
    /// Serialized under the contract name ServiceHealthSettings, so renaming the class leaves
    /// stored or exchanged data unaffected.
    /// </summary>
    [DataContract(Name = "ServiceHealthSettings", Namespace = Namespaces.Monitoring)]
    [Category("Genel")]
    [DisplayName("Servis Durumu")]
    [NSettingsDisplayNameResource("ServiceHealth")]
    [NSettingsCategoryResource("General")]
    public class HealthSettings : NSettingsUpdatable<HealthSettings>
    {
        /// <summary>
        /// Monitoring starts disabled, and Details is built at construction so a new instance never
        /// has a null Details.
        /// </summary>
        public HealthSettings()
        {
            EnableMonitoring = false;
            Details = new HealthDetailSettings();
        }

        [NSetting(NSettingType.UpdatableSetting, Category = "Genel", Description = "Uygulama için performans izleme işlemini başlat", SerializeName = "EnableMonitoring", DisplayName = "Uygulama Performansını İzle?")]
        [DataMember]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Performance tracking for app")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Start performance tracking for app")]
        public bool EnableMonitoring { get; set; }

        [NSetting(NSettingType.UpdatableSetting, Category = "Genel",
                  Description = "Detaylar.", SerializeName = "Details", DisplayName = "Detaylar")]
        [TypeConverter(typeof(NSettingsObjectConverter))]
        [DataMember]
        [NSettingsCategoryResource("General")]
        [NSettingsDisplayName(LanguageTypeEnum.EN, "Details")]
        [NSettingsDescription(LanguageTypeEnum.EN, "Details")]
        public HealthDetailSettings Details { get; set; }
    }
}
