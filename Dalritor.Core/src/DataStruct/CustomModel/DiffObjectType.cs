/*
 * Kinds of object a model difference can refer to: type names, base types, meta values,
 * properties.
 */
namespace Dalritor.Core.DataStruct.CustomModel
{
    public enum DiffObjectType
    {
        EntityTypeName,
        BaseEntityType,
        MetaPropertyValue,
        PropertyName,
        PropertyType
    }
}
