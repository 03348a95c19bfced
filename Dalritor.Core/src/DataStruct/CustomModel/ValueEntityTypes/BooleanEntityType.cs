/*
 * Value type for boolean properties. It turns default-value text and incoming values into bool
 * before passing them to the base conversion.
 */
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.ModelEntityManager;

namespace Dalritor.Core.DataStruct.CustomModel.ValueEntityTypes
{
    public class BooleanEntityType : ValueEntityType
    {
        #region Constructors

        public BooleanEntityType(IModel model, EntityType baseEntitType, EntityTypeDefinition typeDefinition, System.Collections.Generic.IEnumerable<TypeMetaPropertyDefinition> metaPropertyDefinitions)
        : base(model, baseEntitType, typeDefinition, metaPropertyDefinitions) { }
        #endregion Constructors

        public override object GetDefaultValue(string defaultValue, ModelEntity entity, IRuntimePropertyInfo property, Dalritor.Core.DataStruct.StandardEntities.SysUser currentUser)
        {
            // Only "True" and "False" in that exact case match here; other text is read as an
            // integer. So "0" gives false, "2" or "-1" give true, and null gives false, while text
            // such as "yes" or "true" throws FormatException.
            switch (defaultValue)
            {
                case "True":
                    return true;
                case "False":
                    return false;
                default:
                    return System.Convert.ToBoolean(System.Convert.ToInt32(defaultValue));
            }
        }

        /// <summary>
        /// Конвертирование значения в соответствии с типом свойства
        /// </summary>
        /// <param name="property">Тип свойства</param>
        /// <param name="value">Значение</param>
        /// <returns>Полученное значение</returns>
        public override object ConvertValueDependingPropertyType(EntityType property, object value)
        {
            if (value is string)
            {
                // Digit strings are handled first because Convert.ToBoolean accepts only true or
                // false text, ignoring case, and would throw on "0" or "1". Other strings still go
                // to Convert.ToBoolean.
                if (value.ToString() == "0" || value.ToString() == "1")
                {
                    value = value.ToString() == "1";
                }
            }
            if (!(value is bool) && value != null)
            {
                // Numbers map nonzero to true and zero to false; null passes to the base as null.
                value = System.Convert.ToBoolean(value);
            }
            return base.ConvertValueDependingPropertyType(property, value);
        }

    }

}
