/*
 * Value type for durations in hours. An incoming int becomes a HoursDuration built from it. Every
 * other value, including null, a string or an existing HoursDuration, goes unchanged to the base
 * conversion.
 */
using Dalritor.Core.DataStruct.EF;
using Dalritor.DataStruct.Durations;

namespace Dalritor.Core.DataStruct.CustomModel.ValueEntityTypes
{
    public class HoursDurationEntityType : ValueEntityType
    {
        #region Constructors
        public HoursDurationEntityType(IModel model, EntityType baseEntitType, EntityTypeDefinition typeDefinition, System.Collections.Generic.IEnumerable<TypeMetaPropertyDefinition> metaPropertyDefinitions)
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
            // Only a boxed int matches, so a long or short holding the same number is not
            // converted here.
            if (value is int)
            {
                return new HoursDuration((int)value);
            }
            return base.ConvertValueDependingPropertyType(propertyType, value);
        }
    }
}
