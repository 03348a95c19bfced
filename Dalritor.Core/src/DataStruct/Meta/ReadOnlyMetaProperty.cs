/*
 * A read-only setting is stored as a string, either a boolean literal or an expression evaluated
 * against an entity. Calculated properties, as judged by MetaPropertyHelper.IsCalculatedProperty,
 * always read as read-only whatever is stored. SetReadOnly also rewrites the prohibit flags, so
 * the two stay linked only when changed through it.
 */
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.DataStruct.Meta;

namespace Dalritor.Core.DataStruct.Meta
{
    public class ReadOnlyMetaProperty : MetaProperty
    {
        public static ProhibitFlags GetProhibitAttribute(IObjectMetaPropertyProvider obj)
        {
            return GetValue<ProhibitFlags>(obj, ReferenceModelEntityType.ProhibitAttributeMetaProperty);
        }

        public static void SetProhibitAttribute(IObjectMetaPropertyProvider obj, ProhibitFlags value)
        {
            SetValue(obj, ReferenceModelEntityType.ProhibitAttributeMetaProperty, value);
        }

        /// <summary>
        /// Returns the literal "True" for calculated properties instead of the stored string.
        /// </summary>
        public static string GetReadOnlyString(IObjectMetaPropertyProvider obj)
        {
            if (MetaPropertyHelper.IsCalculatedProperty(obj as IRuntimePropertyInfo))
                return "True";
            return GetValue<string>(obj, EntityMemberInfo.ReadOnlyStringMetaProperty);

        }

        /// <summary>
        /// Gets a value for "ReadOnly" Meta Property.
        /// </summary>
        /// <param name="obj">Entity to get meta property value</param>
        public static bool GetReadOnly(IObjectMetaPropertyProvider obj)
        {
            // obj may not be an IRuntimePropertyInfo, in which case null is passed to the helper.
            if (MetaPropertyHelper.IsCalculatedProperty(obj as IRuntimePropertyInfo))
                return true;

            string readOnlyStr = GetValue<string>(obj, EntityMemberInfo.ReadOnlyStringMetaProperty);
            if (string.IsNullOrEmpty(readOnlyStr))
                return false;

            bool readOnly;
            // bool.TryParse ignores case, so "true" or "TRUE" gives true; an expression string
            // such as "x > 1" fails to parse and falls through to false, because this overload has
            // no entity to evaluate it against.
            if (bool.TryParse(readOnlyStr, out readOnly))
                return readOnly;

            return false;
        }

        /// <summary>
        /// Like the single-argument overload, but a non-boolean string is parsed as an expression
        /// and evaluated against entity.
        /// </summary>
        public static bool GetReadOnly(IEntity entity, IObjectMetaPropertyProvider obj, IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing)
        {
            if (MetaPropertyHelper.IsCalculatedProperty(obj as IRuntimePropertyInfo))
                return true;
            string readOnlyStr = GetValue<string>(obj, EntityMemberInfo.ReadOnlyStringMetaProperty);
            if (string.IsNullOrEmpty(readOnlyStr))
                return false;

            bool readOnly;
            if (bool.TryParse(readOnlyStr, out readOnly))
                return readOnly;

            // The type is worked out only as a gate: if obj is neither a property info nor an
            // EntityType, the expression is never evaluated and the result is false.
            EntityType type = null;
            if (obj is IRuntimePropertyInfo)
                type = ((IRuntimePropertyInfo)obj).ReflectedType;
            else if (obj is EntityType)
                type = (EntityType)obj;

            if (entity != null && type != null)
            {
                // Exceptions from Parse or Evaluate are not caught here.
                var expression = expressionParsing.Parse(readOnlyStr);
                string errorMessage;
                // errorMessage is discarded; any non-bool result, including null, gives false.
                var value = expressionEvaluator.Evaluate(expression, entity, out errorMessage);
                return value is bool ? (bool)value : false;
            }
            return false;
        }

        /// <summary>
        /// Stores the string first and then adjusts the prohibit flags. "True" sets Add, Edit and
        /// Delete. "False" parses but leaves the flags as they were. A null value or an expression
        /// fails TryParse and resets the flags to None.
        /// </summary>
        public static void SetReadOnly(IObjectMetaPropertyProvider obj, string value)
        {
            SetValue(obj, EntityMemberInfo.ReadOnlyStringMetaProperty, value);

            bool readOnly;
            if (bool.TryParse(value, out readOnly))
            {
                if (readOnly)
                {
                    SetProhibitAttribute(obj,
                        ProhibitFlags.Add |
                        ProhibitFlags.Edit |
                        ProhibitFlags.Delete);
                }
            }
            else
            {
                SetProhibitAttribute(obj, ProhibitFlags.None);
            }
        }

    }
}
