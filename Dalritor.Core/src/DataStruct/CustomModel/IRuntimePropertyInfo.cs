/*
 * A property as seen at runtime, providing meta properties and dependency data, linked back to its
 * model property through GetModelProperty.
 */
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Dependency;

namespace Dalritor.Core.DataStruct.CustomModel
{
    public interface IRuntimePropertyInfo : IEntityPropertyInfo, IObjectMetaPropertyProvider, IDalritorDependency
    {
        IModelPropertyInfo GetModelProperty();
        string Description { get; } // Аннотация на английском
    }
}
