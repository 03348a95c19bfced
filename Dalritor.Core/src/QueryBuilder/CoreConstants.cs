/*
 * Collects string constants for the query builder: system column names, schema names, a view-name
 * prefix, historical and recycling names, root type names and name suffixes.
 */
namespace Dalritor.Core.QueryBuilder
{
    public static class CoreConstants
    {
        /// <summary>
        /// These are const fields, so their values are copied at compile time into every assembly
        /// that uses them; changing one takes effect there only after those assemblies are rebuilt.
        /// </summary>
        public const string UID_PROPERTY_NAME = "UID";
        public const string ELEMENT_NAME_PROPERTY_NAME = "Name";
        public const string MODIFIED_AT_PROPERTY_NAME = "ModifiedAt";
        public const string ENTITY_TYPE_NAME_PROPERTY_NAME = "EntityTypeName";
        public const string ENTITY_TYPE_ID_PROPERTY_NAME = "EntityTypeId";
        public const string CREATED_BY_PROPERTY_NAME = "CreatedBy";
        public const string CREATED_AT_PROPERTY_NAME = "CreatedAt";
        public const string MODIFIED_BY_PROPERTY_NAME = "ModifiedBy";


        public const string REGULAR_SCHEMA = "model";

        /// <summary>
        /// Both private view names below, "vObject" and "vFullText", begin with this prefix, though
        /// they are written out in full rather than built from it.
        /// </summary>
        public const string VIEW_PREFIX = "v";

        public const string HISTORICAL_SCHEMA = "history";
        public const string HISTORICAL_DATE_FIELD = "H_DateFrom";

        public const string RECYCLER_SCHEMA = "recycled";

        private const string ALL_OBJECT_TO_ENTITY_TYPE_VIEW_NAME = "vObject";

        private const string FULL_TEXT_VIEW_NAME = "vFullText";

        public const string OBJECT_TYPE = "Object";
        public const string DICTIONARY_TYPE = "RootDictionary";
        public const string ADDITIONAL_TYPE = "RootAdditional";

        public const string DALRITOR_SCHEMA = "dalritor";
        public const string DALRITOR_PREFIX = "Dalritor_";

        public const string PERSISTENT_POSTFIX = "_Persistent";
        public const string FULL_CALC_POSTFIX = "_FullCalc";
    }
}
