/*
 * Static helpers store and read an owner's checklist text through the inherited meta-property
 * storage, then turn that text into check items. GetCheckCollection reads the text through
 * GetChecklist and parses it with EntityCheckCollectionTypeConverter, so the string written by
 * SetChecklist is what later parsing sees.
 */
namespace Dalritor.Core.DataStruct.Meta
{
    using Activities.Validation;
    using Converters;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    public class ValidationMetaProperty : MetaProperty
    {
        public static string GetChecklist(IObjectMetaPropertyProvider owner)
        {
            return GetValue<string>(owner, ReferenceModelEntityType.ChecklistMetaProperty);
        }
        public static void SetChecklist(IObjectMetaPropertyProvider owner, string value)
        {
            SetValue(owner, ReferenceModelEntityType.ChecklistMetaProperty, value, false);
        }
        public static IEnumerable<EntityCheckItem> GetCheckCollection(IObjectMetaPropertyProvider owner,
            ValidationRuleImportance importance = ValidationRuleImportance.Medium)
        {
            // Starts as an empty list, so a null or empty checklist yields no items rather than
            // null.
            IEnumerable<EntityCheckItem> result = new List<EntityCheckItem>();
            var str = GetChecklist(owner);
            if (!String.IsNullOrEmpty(str))
            {
                // The owner is cast with as, so a provider that is not an EntityType reaches the
                // parser as null.
                result = EntityCheckCollectionTypeConverter.Parse(owner as EntityType, str);
                // Only High narrows the parsed items to errors; any other importance, including
                // the default Medium, returns every item.
                if (importance == ValidationRuleImportance.High)
                {
                    // Where is lazy, so this filter runs each time the caller enumerates the
                    // result.
                    return result.Where(c => c.ResultType == CheckResultType.Error);
                }
            }
            return result;
        }
    } 
}
