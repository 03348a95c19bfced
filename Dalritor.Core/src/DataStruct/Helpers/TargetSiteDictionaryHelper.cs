/*
 * Merges one map of properties to reference sites into another, keeping the keys from both.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.Helpers
{
    public static class TargetSiteDictionaryHelper
    {
        public static void AddTargetSiteRangeDistinct(this Dictionary<IRuntimePropertyInfo, TypeReferenceSite> collection,
                                                      Dictionary<IRuntimePropertyInfo, TypeReferenceSite> values)
        {
            foreach (var kvp in values.Distinct()) // Distinct необходим, чтобы избежать падения на добавлении одинаковых свойств
            {
                if (!collection.ContainsKey(kvp.Key))
                {
                    collection.Add(kvp.Key, kvp.Value);
                }
                else
                {
                    // Existing keys combine their values by bitwise OR; a value A already present
                    // plus an incoming B leaves A | B.
                    collection[kvp.Key] |= kvp.Value; //Объединяем, если ключ уже есть
                }
            }
        }
    }
}
