/*
 * Extensions that apply recursion settings and property loading to retrieve options chosen by
 * their runtime type.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.ExpressReport
{
    internal static class RetrieveOptionsHelper
    {
        public static void SetRecursion(this BaseRetrieveOptions baseOptions, RetrieveOptions.RecursionDefinition value)
        {
            // Only RetrieveOptions has a Recursion setting; for any other options type the call
            // does nothing.
            if (baseOptions is RetrieveOptions modelRetrieveOptions)
            {
                modelRetrieveOptions.Recursion = value;
            }
        }

        public static RetrieveProperty AddCommonProperty(this BaseRetrieveOptions baseOptions, CombinedEntityPropertyInfo combinedEntityPropertyInfo)
        {
            // RetrieveOptions is tested before RetrieveProperty. Any other BaseRetrieveOptions
            // type gets null back and no property is added.
            if (baseOptions is RetrieveOptions modelRetrieveOptions)
            {
                return modelRetrieveOptions.AddPropertyToLoad(combinedEntityPropertyInfo);
            }
            if (baseOptions is RetrieveProperty modelRetrieveProperty)
            {
                return modelRetrieveProperty.AddPropertyToLoad(combinedEntityPropertyInfo);
            }
            return null;
        }
    }
}
