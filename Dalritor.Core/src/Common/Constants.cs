/*
 * Holds compile-time tokens, mostly separators for building and splitting serialized settings
 * strings, plus a few fixed names. Because these are const, each value is copied into every
 * referencing assembly at compile time, so a changed value only takes effect after those
 * assemblies are rebuilt. Many fields share one token, so they cannot be told apart by value.
 */
namespace Dalritor.Core.Common
{
    /// <summary>
    /// Application wide constants, mostly separators of serialized settings.
    /// </summary>
    public static class Constants
    {
        public const char COPY_SETUP_CHAIN_SEPARATOR = ';';
        /// <summary>
        /// '-' also occurs inside "--", "-&gt;", "&lt;-" and "&lt;-&gt;", so splitting on the char
        /// alone also cuts those longer tokens.
        /// </summary>
        public const char COPY_SETUP_TYPE_SEPARATOR = '-';
        public const string COPY_SETUP_TYPE_SEPARATOR2 = "--";
        public const char COPY_SETUP_MAPPING_TYPE_SEPARATOR = '#';
        public const string DOCUMENT_LABEL_OBJECT_SEPARATOR = ", ";
        public const string ENTITY_CHECK_ITEM_DIPLAY_SEP = "%";
        public const string ENTITY_CHECK_ITEM_PROPERTY_DISPLAY_SEP = "-";
        /// <summary>
        /// ^pSep^ here equals PROPERTY_SEP, ENTITY_SET_ITEM_PROPERTY_SYSTEM_SEP and
        /// IMAGE_SETUP_SYSTEM_SEP.
        /// </summary>
        public const string ENTITY_CHECK_ITEM_PROPERTY_SYSTEM_SEP = "^pSep^";
        /// <summary>
        /// ^cSep^ is likewise shared with ENTITY_SET_ITEM_SYSTEM_SEP, IMAGE_CONDITION_SYSTEM_SEP
        /// and INDEX_SEP.
        /// </summary>
        public const string ENTITY_CHECK_ITEM_SYSTEM_SEP = "^cSep^";
        public const string ENTITY_TYPE_ITEM_SYSTEM_SEP = ";";
        public const string ENTITY_SET_ITEM_DIPLAY_SEP = "%";
        public const string ENTITY_SET_ITEM_PROPERTY_DISPLAY_SEP = "-";
        public const string ENTITY_SET_ITEM_PROPERTY_SYSTEM_SEP = "^pSep^";
        public const string ENTITY_SET_ITEM_SYSTEM_SEP = "^cSep^";
        public const string MAPPING_CHAIN_TARGET_FROM_SOURCE = "<-";
        public const string ENTITY_ORDER_PAIR_SEPARATOR = ";";
        public const string ENTITY_ORDER_SORT_SEPARATOR = "-";
        public const string IMAGE_CONDITION_SYSTEM_SEP = "^cSep^";
        public const string IMAGE_SETUP_SYSTEM_SEP = "^pSep^";
        public const int KEYSTATE_CONTROL = 8;
        /// <summary>
        /// Same character as MAPPING_FILTER_END_BOUND.
        /// </summary>
        public const char MAPPING_FILTER_END = ']';
        public const char MAPPING_FILTER_START = '[';
        public const string PROPERTY_SEP = "^pSep^";
        public const string VIOLATION_SEP = "^rSep^";
        public const string INDEX_SEP = "^cSep^";
        public const string CONDITION_SEP = "^condSep^";
        public const string MAPPING_PROPERIES_LINKER = "->";
        public const string MAPPING_PROPERTIES_SEPARATOR = ";";
        public const char MAPPING_TYPE_PROPERTIES_SEPARATOR = '-';
        public const string MAPPING_TYPE_PROPERTIES_SEPARATOR2 = "<->";
        public const char MAPPING_PART_SEPARATOR = '|';
        public const char MAPPING_TYPE_SEPARATOR = '%';
        public const char MAPPING_FILTER_END_BOUND = ']';
        /// <summary>
        /// '#' is also the value of COPY_SETUP_MAPPING_TYPE_SEPARATOR, MAPPING_TARGET_TYPE_CNT_SEP
        /// and DALRITOR_SERIALIZATION_SEPARATOR.
        /// </summary>
        public const char MAPPING_TYPE_REFERENCE_PROPERTIES_SEP = '#';
        public const char MAPPING_TYPE_ALLOW_EDIT_FLAG_SEP = '@';
        public const char MAPPING_TARGET_TYPE_CNT_SEP = '#';
        /// <summary>
        /// '%' is shared with MAPPING_TYPE_SEPARATOR and the string DIPLAY_SEP fields.
        /// </summary>
        public const char NOTIFICATION_CRITERION_SEPARATOR = '%';
        public const char NOTIFICATION_PART_SEPARATOR = '~';
        public const char NOTIFICATION_TARGETS_SEPARATOR = ';';
        /// <summary>
        /// Together with the suffix below this wraps a number, so 2 becomes "(2)".
        /// </summary>
        public const string UNIQUE_CAPTION_NUMBER_PREFIX = "(";
        public const string UNIQUE_CAPTION_NUMBER_SUFFIX = ")";
        public const string EMAILS_EXPRESSION_PREFIX = "@@Expression@@";
        public const char DALRITOR_SERIALIZATION_SEPARATOR = '#';
        public const string ASC = "Asc";
        public const string DESC = "Desc";
        /// <summary>
        /// "en-US" is a specific culture whose neutral parent is the "en" below.
        /// </summary>
        public const string DEFAULT_UI_LOCALE = "en-US";
        public const string DEFAULT_CULTURE_NAME = "en";
        public const string COOKIE_LANGUAGE_NAME = "APPLICATION_LANGUAGE";
    }
}
