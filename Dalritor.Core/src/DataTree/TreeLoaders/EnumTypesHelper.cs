/*
 * Maps entity type kinds to display captions and works out which kind an EntityType belongs to.
 * GetDisplayString tests the flags one at a time in a fixed order, and GetTypeCategory sets at
 * most one flag, using the first predicate that matches.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Common.Resource;
using Dalritor.Common.Resource.Properties;

namespace Dalritor.Core.DataTree.TreeLoaders
{
    public static class EnumTypesHelper
    {
        /// <summary>
        /// Возвращает строковое представление для типа EntityTypes
        /// </summary>
        public static string GetDisplayString(this EntityTypes type)
        {
            // A combined value takes the caption of the first flag found, so Catalog|Dictionary
            // shows the business types caption.
            if ((type & EntityTypes.Catalog) != 0)
            {
                return Resources.BusinessTypes;
            }
            if ((type & EntityTypes.Dictionary) != 0)
            {
                return Resources.DictionariesCaption;
            }
            if ((type & EntityTypes.SimpleTypes) != 0)
            {
                return Resources.SimpleTypes;
            }
            if ((type & EntityTypes.CustomEntityTypes) != 0)
            {
                return Resources.CustomEntityTypesCaption;
            }
            // A value with none of the four flags set, such as None, falls back to the enum's own
            // name.
            return type.ToString();
        }

        /// <summary>
        /// Возвращает категорию типа сущности (БТ, Справочник, ...)
        /// </summary>
        public static EntityTypes GetTypeCategory(this EntityType entityType)
        {
            if (entityType == null)
                return EntityTypes.None;

            // The else-if chain means the result is a single flag or None. Dictionary is never
            // returned here, because a business type maps to Catalog.
            var category = EntityTypes.None;
            if (entityType.IsBusinessEntityType())
            {
                category |= EntityTypes.Catalog;
            }
            else if (entityType.IsSimpleEntityType())
            {
                category |= EntityTypes.SimpleTypes;
            }
            else if (entityType.IsAdditionalEntityType())
            {
                category |= EntityTypes.CustomEntityTypes;
            }
            return category;
        }
    }
}
