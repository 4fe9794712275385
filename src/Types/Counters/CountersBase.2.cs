using ZENMETRA.Common.Utils.Extensions;
using ZENMETRA.Monitoring.Counters;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ZENMETRA.Monitoring.Types.Counters
{
    /// <summary>
    /// Gathers counter definitions through registered handlers; subclasses register them, and
    /// AllCounters runs them in registration order.
    /// </summary>
    public abstract class CountersBase
    {      

        protected delegate IEnumerable<NCounterItem> RegisterCountersHandler();
        List<RegisterCountersHandler> handlerlist = new List<RegisterCountersHandler>();

        protected abstract String UserKeyPrefix();
        protected delegate string DynUserKeyHandler(string name);
        protected delegate bool DynamicFilterHandler(string name);

        protected void RegisterCounters(RegisterCountersHandler countersHandler)
        {
            // Defensive check; the list is created at construction, so handlers are normally
            // always added.
            if(CommonExtensions.NotAssigned(handlerlist))
            {
                return;
            }

            handlerlist.Add(countersHandler);
        }

        protected String BuildUserKey(Enum enumValue,
            String enumPfx = "", String enumSfx = "")
        {
            // Gives prefix_pfx+name+sfx, for example prefix "Mem" with value Available gives
            // "Mem_Available"; Trim only strips the outer ends.
            return (UserKeyPrefix() + "_" + enumPfx + enumValue.ToString() + enumSfx).Trim();
        }

        /// <summary>
        /// Linear scan over every category on the machine, matched case-sensitively; returns null
        /// when none matches.
        /// </summary>
        protected PerformanceCounterCategory GetCategory(String categoryName)
        {
            foreach (PerformanceCounterCategory category in PerformanceCounterCategory.GetCategories())
            {
                if (category.CategoryName.Equals(categoryName))
                {
                    return category;
                }
            }

            return null;
        }

        /// <summary>
        /// A missing category gives an empty array, so callers can iterate without a null check.
        /// </summary>
        protected String[] GetCategoryInstances(PerformanceCounterCategory pc)
        {
            if (!CommonExtensions.Assigned(pc))
            {
                return new String[0];
            }

            return pc.GetInstanceNames();
        }

        protected String[] GetCategoryInstances(String categoryName)
        {
            return GetCategoryInstances(GetCategory(categoryName));
        }

        /// <summary>
        /// One counter per instance of the category, all with the same counter name; the filter
        /// returns false to skip an instance.
        /// </summary>
        protected IEnumerable<NCounterItem> GetDynamicCounters(String categoryName,
            String counterName,
            DynUserKeyHandler userKeyHnd = null,
            DynamicFilterHandler instanceFilterHandler = null)
        {
            List<NCounterItem> result = new List<NCounterItem>();

            // The lookup runs twice, here and inside GetCategoryInstances; if no category matches
            // there are no instances, so the null value is never read.
            PerformanceCounterCategory category = GetCategory(categoryName);

            GetCategoryInstances(categoryName)
                .ToList().ForEach(ci =>
                {
                    if (CommonExtensions.Assigned(instanceFilterHandler))
                    {
                        if (!instanceFilterHandler(ci))
                        {
                            return;
                        }
                    }

                    result.Add(new NCounterItem()
                    {
                        Category = category.CategoryName,
                        Name = counterName,
                        Instance = ci,
                        UserKey = CommonExtensions.Assigned(userKeyHnd) ? userKeyHnd(ci) : String.Empty
                    });
                });

            return result;
        }

        /// <summary>
        /// Makes one item per instance and uses the instance name as the counter name, with no
        /// Instance set.
        /// </summary>
        protected IEnumerable<NCounterItem> GetCountersFromInstances(String categoryName,
            DynUserKeyHandler userKeyHnd = null,
            DynamicFilterHandler instanceFilterHandler = null)
        {
            List<NCounterItem> result = new List<NCounterItem>();

            PerformanceCounterCategory category = GetCategory(categoryName);

            GetCategoryInstances(categoryName)
                .ToList().ForEach(ci =>
                {
                    if (CommonExtensions.Assigned(instanceFilterHandler))
                    {
                        if (!instanceFilterHandler(ci))
                        {
                            return;
                        }
                    }

                    result.Add(new NCounterItem()
                    {
                        Category = category.CategoryName,
                        Name = ci,
                        UserKey = CommonExtensions.Assigned(userKeyHnd) ? userKeyHnd(ci) : String.Empty
                    });
                });

            return result;
        }

        protected NCounterItem BuildCounterItem(String category,
            String counterName,
            String instanceName,
            Enum enumValue,
            String enumPfx = "",
            String enumSfx = "")
        {
            return new NCounterItem()
            {
                Category = category,
                Name = counterName,
                Instance = instanceName,
                UserKey = BuildUserKey(enumValue, enumPfx, enumSfx)
            };
        }

        /// <summary>
        /// Runs every handler again on each call, so the instance lists are read fresh and the
        /// result is a new list.
        /// </summary>
        public IEnumerable<NCounterItem> AllCounters()
        {
            List<NCounterItem> result = new List<NCounterItem>();
            foreach (RegisterCountersHandler handler in handlerlist)
            {
                result.AddRange(handler());
            }
            return result;
        }
    }
}
