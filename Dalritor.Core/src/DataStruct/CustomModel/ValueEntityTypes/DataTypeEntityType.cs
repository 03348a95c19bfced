/*
 * Value type for properties whose value is another entity type. Stored names are resolved to
 * EntityType objects through the model, both when raw values are read and when a name string is
 * set.
 */
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.ModelEntityManager;

namespace Dalritor.Core.DataStruct.CustomModel.ValueEntityTypes
{
    public class DataTypeEntityType : ValueEntityType
    {
        #region Constructors
 
        public DataTypeEntityType(IModel model, EntityType baseEntitType, EntityTypeDefinition typeDefinition, System.Collections.Generic.IEnumerable<TypeMetaPropertyDefinition> metaPropertyDefinitions)
        : base(model, baseEntitType, typeDefinition, metaPropertyDefinitions) { }
        #endregion Constructors

        public override IValueInDbProvider GetPropertyConvertedValue(object result, ModelEntity entity, IRuntimePropertyInfo property)
        {
            // The raw value must be a type name string; any other type throws
            // InvalidCastException. Whatever the model returns for an unknown name is passed on as
            // is.
            return Model.GetEntityType((string)result);

        }

        /// <summary>
        /// Перед изменением значения свойства необходимо его обработать
        /// </summary>
        /// <param name="propInfo">Информация о свойстве</param>
        /// <param name="value">Значение свойства</param>
        /// <returns>Обработанное значения</returns>
        public override object BeforeSetPropertyValue(IRuntimePropertyInfo propInfo, object value)
        {
            // Only a non-empty string is resolved, using the property's model. An EntityType, null
            // or "" is returned unchanged.
            if (!string.IsNullOrEmpty(value as string))
            {
                return propInfo.GetModel().GetEntityType((string)value);
            }
            return value;
        }

        public override bool CanHaveRawValues
        {
            get
            {
                return true;
            }
        }
    }
}
