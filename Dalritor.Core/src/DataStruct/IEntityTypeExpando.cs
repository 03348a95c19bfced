/*
 * Mutates an entity type: adds properties by name, type and new id or from a model property,
 * removes one by name, and renames it.
 */
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct
{
    public interface IEntityTypeExpando
    {
        IRuntimePropertyInfo AddProperty(string name, EntityType propertyType, int newId);

        void RemoveProperty(string propertyName);

        void SetName(string name);

        void AddProperty(IModelPropertyInfo property);
    }
}
