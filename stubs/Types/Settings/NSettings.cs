// Stand-in for the maker's ZENMETRA.Common library, which can't be had: the settings base and the
// settings attributes, metadata only, as the monitoring settings classes use them.
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENMETRA.Common.Localization;

namespace ZENMETRA.Common.Types.Settings
{
    [DataContract(Namespace = "http://www.vendor.example/ZENMETRA/Common/")]
    public abstract class NSettingsUpdatable<T> where T : NSettingsUpdatable<T>
    {
    }

    public enum NSettingType
    {
        UpdatableSetting
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class NSettingAttribute : Attribute
    {
        public NSettingAttribute(NSettingType settingType)
        {
            SettingType = settingType;
            Visible = true;
        }

        public NSettingType SettingType { get; }
        public string Category { get; set; }
        public string Description { get; set; }
        public string SerializeName { get; set; }
        public string DisplayName { get; set; }
        public bool Visible { get; set; }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        public string ValidationScript { get; set; }
    }

    /// <summary>
    /// Shows a nested settings object as an expandable group of its own properties.
    /// </summary>
    public class NSettingsObjectConverter : ExpandableObjectConverter
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class NSettingsCategoryResourceAttribute : Attribute
    {
        public NSettingsCategoryResourceAttribute(string resourceName) { ResourceName = resourceName; }
        public string ResourceName { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class NSettingsDisplayNameResourceAttribute : Attribute
    {
        public NSettingsDisplayNameResourceAttribute(string resourceName) { ResourceName = resourceName; }
        public string ResourceName { get; }
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class NSettingsDisplayNameAttribute : Attribute
    {
        public NSettingsDisplayNameAttribute(LanguageTypeEnum language, string displayName) { Language = language; DisplayName = displayName; }
        public LanguageTypeEnum Language { get; }
        public string DisplayName { get; }
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class NSettingsDescriptionAttribute : Attribute
    {
        public NSettingsDescriptionAttribute(LanguageTypeEnum language, string description) { Language = language; Description = description; }
        public LanguageTypeEnum Language { get; }
        public string Description { get; }
    }
}
