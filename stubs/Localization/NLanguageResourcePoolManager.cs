// Stand-in for the maker's ZENMETRA.Common library, which can't be had: an enum's texts come from
// the resources that its NLanguageResource attribute names, led by an error code from its
// NProjectInitials attribute when asked.
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Resources;
using ZENMETRA.Common.ErrorRepository.Attributes;
using ZENMETRA.Common.Localization.Attributes;

namespace ZENMETRA.Common.Localization
{
    public enum LanguageTypeEnum
    {
        EN
    }
}

namespace ZENMETRA.Common.Localization.Attributes
{
    [AttributeUsage(AttributeTargets.Enum)]
    public class NLanguageResourceAttribute : Attribute
    {
        public NLanguageResourceAttribute(string baseName, Type resourceType)
        {
            BaseName = baseName;
            ResourceType = resourceType;
        }

        public string BaseName { get; }

        /// <summary>
        /// A type of the assembly that holds the resources.
        /// </summary>
        public Type ResourceType { get; }
    }
}

namespace ZENMETRA.Common.ErrorRepository.Attributes
{
    [AttributeUsage(AttributeTargets.Enum)]
    public class NProjectInitialsAttribute : Attribute
    {
        public NProjectInitialsAttribute(string initials, Type errorCodes)
        {
            Initials = initials;
            ErrorCodes = errorCodes;
        }

        public string Initials { get; }

        public Type ErrorCodes { get; }
    }
}

namespace ZENMETRA.Common.Localization.ResourcePool
{
    public static class NLanguageResourcePoolManager
    {
        private static readonly ConcurrentDictionary<Type, ResourceManager> managers = new ConcurrentDictionary<Type, ResourceManager>();

        /// <summary>
        /// The member's text formatted with args, read when Value is first read.
        /// </summary>
        public static Lazy<string> TranslateLazy(this Enum value, bool showErrCodeIfExists, params object[] args)
        {
            return new Lazy<string>(() =>
            {
                Type type = value.GetType();
                var manager = managers.GetOrAdd(type, t =>
                {
                    var resource = t.GetCustomAttribute<NLanguageResourceAttribute>();
                    return new ResourceManager(resource.BaseName, resource.ResourceType.Assembly);
                });
                string text = string.Format(manager.GetString(value.ToString()) ?? value.ToString(), args);
                var initials = type.GetCustomAttribute<NProjectInitialsAttribute>();
                if (showErrCodeIfExists && initials != null)
                    text = string.Format("[{0}-{1:D4}] {2}", initials.Initials, Convert.ToInt32(value), text);
                return text;
            });
        }
    }
}
