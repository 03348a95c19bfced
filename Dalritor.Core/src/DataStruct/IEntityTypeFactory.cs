/*
 * Builds types into a model. Value types come from a CLR type, optionally named. Entity types come
 * from a definition with meta properties and an optional parent.
 */
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct
{
    public interface IEntityTypeFactory
    {
        void CreateValueType(string name, System.Type systemType, IModel model);

        void CreateValueType(System.Type systemType, IModel model);

        EntityType CreateEntityType(EntityTypeDefinition entityTypeDefinition, IModel result, List<TypeMetaPropertyDefinition> typeMetaProperties, EntityType parentType = null);
    }

}
