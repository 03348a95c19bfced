/*
 * Turns a stored icon id into the icon value for a property by looking it up in the icon table
 * given to the constructor, and reports that such properties can hold raw values.
 */
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ModelEntityManager;

namespace Dalritor.Core.DataStruct.CustomModel.ValueEntityTypes
{
    /// <summary>
    /// Value type whose raw value is an icon id, resolved through the supplied icon table.
    /// </summary>
    public class IconTypeEntityType : ValueEntityType
    {
        /// <summary>
        /// Set once in the constructor and used only by the lookup in GetPropertyConvertedValue.
        /// </summary>
        readonly IEntityIconTable _entityIconTable;
        #region Constructors

        public IconTypeEntityType(IModel model, EntityType baseEntitType,
            EntityTypeDefinition typeDefinition,
            System.Collections.Generic.IEnumerable<TypeMetaPropertyDefinition> metaPropertyDefinitions,
            IEntityIconTable entityIconTable)
            : base(model, baseEntitType, typeDefinition, metaPropertyDefinitions)
        {
            _entityIconTable = entityIconTable;
        }

        #endregion Constructors

        public override IValueInDbProvider GetPropertyConvertedValue(object result, ModelEntity entity, IRuntimePropertyInfo property)
        {
            // Null means no icon and skips the table lookup.
            if (result == null)
            {
                return null;
            }
            // The cast unboxes the raw result, so it must be a boxed int; another type, such as a
            // boxed long, throws InvalidCastException here.
            return _entityIconTable.GetIconById((int?)result);
        }

        /// <summary>
        /// Fixed at true for every instance of this type.
        /// </summary>
        public override bool CanHaveRawValues
        {
            get
            {
                return true;
            }
        }
    }
}
