/*
 * Turns a history point into a string. An entity becomes a token-wrapped pair of its type name and
 * UID, and any other object becomes its ToString() text. The constants define the display and
 * system path markers and the begin/end tokens that delimit the entity type and the entity id in
 * that string.
 */
using System;

namespace Dalritor.Core.DataStruct
{
    public static class HistoryHelper
    {
        // Пусть, например, индекс x1234y5678 (способ адресации: по координатам)
        // Display:
        //      1234->5678
        // System:
        //      >x1234y5678
        public const string DISPLAY_PATH_SEPARATOR = "->";
        public const string SYSTEM_PATH_PREFIX = ">";

        #region Adresation
        /// <summary>
        /// Begin and end tokens are used in pairs, so the value between a pair can be located by
        /// searching for both tokens.
        /// </summary>
        public const string HISTORY_POINT_ENTITY_ID_BEGIN_TOKEN = ":EntityId:";
        public const string HISTORY_POINT_ENTITY_ID_END_TOKEN = ":/EntityId:";
        public const string HISTORY_POINT_ENTITY_TYPE_BEGIN_TOKEN = ":EntityType:";
        public const string HISTORY_POINT_ENTITY_TYPE_END_TOKEN = ":/EntityType:";
        #endregion Adresation

        #region Point -> String
        /// <summary>
        /// The type is filled into slot 0 and the UID into slot 1. For example, a type named Order
        /// with UID 42 gives ":EntityType:Order:/EntityType::EntityId:42:/EntityId:".
        /// </summary>
        private const string HISTORY_POINT_TO_STRING_CONVERT_TEMPLATE = HISTORY_POINT_ENTITY_TYPE_BEGIN_TOKEN + "{0}" + HISTORY_POINT_ENTITY_TYPE_END_TOKEN + HISTORY_POINT_ENTITY_ID_BEGIN_TOKEN + "{1}" + HISTORY_POINT_ENTITY_ID_END_TOKEN;

        /// <summary>
        /// The public entry point always calls the private overload with isSerializableRequest set
        /// to true.
        /// </summary>
        public static string ConvertTo(Object point, Object prevPoint, Object nextPoint)
        {
            return ConvertTo(point, prevPoint, nextPoint, true);
        }

        private static String ConvertTo(Object point, Object prevPoint, Object nextPoint, bool isSerializableRequest)
        {
            if (point is IEntity entity)
            {
                return string.Format(HISTORY_POINT_TO_STRING_CONVERT_TEMPLATE, entity.EntityType.Name, entity.UID);
            }

            // A point that is not an entity falls through to ToString(), so a null point throws a
            // NullReferenceException here.
            return point.ToString();
        }
        #endregion Point -> String
    }
}
