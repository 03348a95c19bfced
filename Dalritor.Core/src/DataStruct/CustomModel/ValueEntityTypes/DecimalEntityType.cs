/*
 * Value type for decimal properties. Defaults are parsed in the invariant culture, and each value
 * set is rounded to the property's scale.
 */
using System;
using System.Globalization;
using Dalritor.Core.DataStruct.CustomModel.ValueEntityTypes;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.Meta;

namespace Dalritor.Core.DataStruct.CustomModel.ValueEntityTypes
{
    public class DecimalEntityType : ValueEntityType
    {
        #region Constructors

        public DecimalEntityType(IModel model, EntityType baseEntitType, EntityTypeDefinition typeDefinition, System.Collections.Generic.IEnumerable<TypeMetaPropertyDefinition> metaPropertyDefinitions)
        : base(model, baseEntitType, typeDefinition, metaPropertyDefinitions) { }

        #endregion Constructors

        public override object GetDefaultValue(string defaultValue, ModelEntity entity, IRuntimePropertyInfo property, Dalritor.Core.DataStruct.StandardEntities.SysUser currentUser)
        {
            // The invariant culture means "1.5" parses as one and a half whatever the current
            // culture. An empty string or null throws.
            return decimal.Parse(defaultValue, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Перед изменением значения свойства необходимо его обработать
        /// </summary>
        /// <param name="propInfo">Информация о свойстве</param>
        /// <param name="value">Значение свойства</param>
        /// <returns>Обработанное значения</returns>
        public override object BeforeSetPropertyValue(IRuntimePropertyInfo propInfo, object value)
        {
            // Math.Round on decimal rounds halves to even: with scale 2, 1.005 becomes 1.00 and
            // 1.015 becomes 1.02. Convert.ToDecimal reads strings with the current culture, and
            // null stays null.
            if (value != null)
                return Math.Round(Convert.ToDecimal(value), PrecisionMetaProperty.GetScale(propInfo));
            return null;
        }
    }
}
