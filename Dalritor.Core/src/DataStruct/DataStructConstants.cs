/*
 * Gathers fixed names, limits and markers shared across the data structure code. These include the
 * boolean strings, the root and empty type names, the full-text index names, the property and
 * marker names, the display length limits and the type/property separator. Two token prefixes,
 * "blob:" and "image:", are mapped to the pair of strings that goes with each, such as
 * "LargeObjects" with "Guid". RootTypeNames collects the type names that count as roots.
 */
using System.Collections.Generic;
using Dalritor.Common.Resource;

namespace Dalritor.Core.DataStruct
{
    #region Classes

    public static class DataStructConstants
    {

        #region Fields

        /// <summary>
        /// Spelled the way bool.ToString() renders true and false.
        /// </summary>
        public const string TRUE = "True";
        public const string FALSE = "False";

        /// <summary>
        /// Класс базовый для всех объектов структуры и моделей
        /// </summary>
        public const string ROOT_TYPE_NAME = "Object";
        /// <summary>
        /// A second root type name besides ROOT_TYPE_NAME; both appear in RootTypeNames.
        /// </summary>
        public const string ROOT_DICTIONARY_TYPE_NAME = "RootDictionary";
        public const string EMPTY_TYPE_NAME = "EmptyType";

        /// <summary>
        /// Shinx Names for fulltext search
        /// </summary>
        public const string NVARCHARS_TEXT_SHINX_NAME = "NvarcharsText";

        /// <summary>
        /// Further full-text index names, kept beside NVARCHARS_TEXT_SHINX_NAME.
        /// </summary>
        public const string FILE_PROPERTIES_TEXT_SHINX_NAME = "FilePropertiesText";
        public const string DOCUMENTS_TEXT_SHPINX_NAME = "DocumentsText";
        public const string FULL_TEXT_SHPINX_NAME = "FullText";
        public const string REFERENCE_NAMES_SHPINX_NAME = "ReferenceNames";
        public const string ELEMENT_ICON_PROPERTY_NAME = "EntityIcon";
        /// <summary>
        /// A marker string held apart from ordinary values.
        /// </summary>
        public const string VALUE_UNCHANGED_MARK = "ValueUnchanged";

        /// <summary>
        /// Length limits for display names, descriptions and catalog captions.
        /// </summary>
        public const int MAX_DISPLAY_NAME_LENGTH = 70;
        public const int MAX_DESCRIPTION_LENGTH = 250;
        public const int MAX_CATALOG_CAPTION_LENGTH = 70;

        /// <summary>
        /// Separator character for values that join a type and a property.
        /// </summary>
        public const char TYPE_PROPERTY_SEPARATOR = '.';

        /// <summary>
        /// blob:25 - токен, длинный объект
        /// </summary>
        public const string LARGE_OBJECT_TOKEN_NAME = "blob:";

        /// <summary>
        /// image:969526848 - токен, длинный объект
        /// </summary>
        public const string IMAGE_ITEM_TOKEN_NAME = "image:";

        /// <summary>
        /// Fixed type for change history record
        /// </summary>
        public const string CHANGE_HISTORY_RECORD_TYPE = "76072bb5-49ba-42d1-adc4-1743a12d0152";

        /// <summary>
        /// Список ссылочных объектов
        /// </summary>
        public static readonly Dictionary<string, System.Tuple<string, string>> ReferenceObjectMapping =
            new Dictionary<string, System.Tuple<string, string>>
            {
                { LARGE_OBJECT_TOKEN_NAME, new System.Tuple<string, string>("LargeObjects", "Guid")},
                { IMAGE_ITEM_TOKEN_NAME, new System.Tuple<string, string>("ImageItem", "UID")}
            };

        /// <summary>
        /// Adds "RootAdditional", which has no constant of its own, to the two named root types,
        /// giving three root names.
        /// </summary>
        public static readonly IEnumerable<string> RootTypeNames = new[] { ROOT_TYPE_NAME,
                                                                            ROOT_DICTIONARY_TYPE_NAME,
                                                                            "RootAdditional"};
        #endregion Fields
    }

    #endregion Classes
}
