/*
 * Value type for enum properties. Defaults written as "$Enum$" constants are split by hand into a
 * type name and a numeric value. Incoming values are turned into members of the property's system
 * enum.
 */
using System;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.ModelEntityManager;

namespace Dalritor.Core.DataStruct.CustomModel.ValueEntityTypes
{
    public class EnumEntityType : ValueEntityType
    {
        #region Constructors

        public EnumEntityType(IModel model, EntityType baseEntitType, EntityTypeDefinition typeDefinition, System.Collections.Generic.IEnumerable<TypeMetaPropertyDefinition> metaPropertyDefinitions)
        : base(model, baseEntitType, typeDefinition, metaPropertyDefinitions) { }

        #endregion Constructors

        public override object GetDefaultValue(string defaultValue, ModelEntity entity, IRuntimePropertyInfo property, Dalritor.Core.DataStruct.StandardEntities.SysUser currentUser)
        {
            if (defaultValue.StartsWith("$Enum$"))
            {
                ExpressionParser.ParserString pStr = new ExpressionParser.ParserString(defaultValue);
                pStr.Move("$Enum$".Length);
                // Skips one character after the prefix; the type name runs up to the next "}" or
                // the end of the text.
                pStr.Move();
                int p = pStr.Position;
                while (!pStr.IsEnd && pStr.CurChar != '}')
                {
                    pStr.Move();
                }
                string typeName = pStr.Substring(p);
                // Skips the "}" and one more character before the value starts.
                pStr.Move(2);
                p = pStr.Position;
                // The value is an optional "-" followed by number characters; anything after them
                // is ignored.
                if (!pStr.IsEnd && pStr.CurChar == '-')
                {
                    pStr.Move();
                }
                while (!pStr.IsEnd && char.IsNumber(pStr.CurChar))
                {
                    pStr.Move();
                }
                string valueName = pStr.Substring(p);
                // Enum.Parse accepts the numeric text, so "-1" gives the value -1 whether or not a
                // member has that value. A type name that Type.GetType cannot resolve makes
                // Enum.Parse throw.
                return Enum.Parse(Type.GetType(typeName), valueName);
            }
            return base.GetDefaultValue(defaultValue, entity, property, currentUser);
        }

        /// <summary>
        /// Конвертирование значения в соответствии с типом свойства
        /// </summary>
        /// <param name="propertyType">Тип свойства</param>
        /// <param name="value">Значение</param>
        /// <returns>Полученное значение</returns>
        public override object ConvertValueDependingPropertyType(EntityType propertyType, object value)
        {
            // An int becomes the enum value with that number, even one the enum does not define.
            if (value is int)
            {
                return Enum.ToObject(propertyType.SystemType, value);
            }
            else if (value != null && propertyType.SystemType.IsEnum)
            {
                // Other non-null values go through their text, so a member name or a number string
                // both work, and an unknown name throws ArgumentException. Values reach the base
                // only when null or when the system type is not an enum.
                return Enum.Parse(propertyType.SystemType, value.ToString());
            }
            return base.ConvertValueDependingPropertyType(propertyType, value);
        }

    }

}
