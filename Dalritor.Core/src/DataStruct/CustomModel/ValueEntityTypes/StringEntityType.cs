/*
 * Value type for string properties. A default written in double quotes becomes the text between
 * them, and any other default goes to the base type.
 */
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.ModelEntityManager;

namespace Dalritor.Core.DataStruct.CustomModel.ValueEntityTypes
{
    public class StringEntityType : ValueEntityType
    {
        #region Constructors

        public StringEntityType(IModel model, EntityType baseEntitType, EntityTypeDefinition typeDefinition, System.Collections.Generic.IEnumerable<TypeMetaPropertyDefinition> metaPropertyDefinitions)
        : base(model, baseEntitType, typeDefinition, metaPropertyDefinitions) { }

        #endregion Constructors

        public override object GetDefaultValue(string defaultValue, ModelEntity entity, IRuntimePropertyInfo property, Dalritor.Core.DataStruct.StandardEntities.SysUser currentUser)
        {
            // Example: the default "\"abc\"" gives abc, and "\"\"" gives an empty string. Unquoted
            // text such as abc is not treated as a literal here.
            if (defaultValue.StartsWith("\"") && defaultValue.EndsWith("\""))
            {
                return defaultValue.Substring(1, defaultValue.Length - 2);
            }
            return base.GetDefaultValue(defaultValue, entity, property, currentUser);
        }


    }
}
