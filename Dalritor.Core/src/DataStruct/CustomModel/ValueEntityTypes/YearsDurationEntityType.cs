/*
 * Value type for durations in years. Non-empty strings become YearsDuration values, and everything
 * else goes to the base conversion.
 */
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.DataStruct.Durations;

namespace Dalritor.Core.DataStruct.CustomModel.ValueEntityTypes
{
    public class YearsDurationEntityType : ValueEntityType
    {
        #region Constructors

        public YearsDurationEntityType(IModel model, EntityType baseEntitType, EntityTypeDefinition typeDefinition, System.Collections.Generic.IEnumerable<TypeMetaPropertyDefinition> metaPropertyDefinitions)
        : base(model, baseEntitType, typeDefinition, metaPropertyDefinitions) { }
        #endregion Constructors

        /// <summary>
        /// Конвертирование значения в соответствии с типом свойства
        /// </summary>
        /// <param name="propertyType">Тип свойства</param>
        /// <param name="value">Значение</param>
        /// <returns>Полученное значение</returns>
        public override object ConvertValueDependingPropertyType(EntityType propertyType, object value)
        {
            // An empty string or null is not parsed and reaches the base unchanged. Which text is
            // accepted is decided by the YearsDuration constructor.
            if (!string.IsNullOrEmpty(value as string))
            {
                return new YearsDuration((string)value);
            }
            return base.ConvertValueDependingPropertyType(propertyType, value);
        }
    }
}
