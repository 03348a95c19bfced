/*
 * Lets a combined property info be built from a model entity class and a property name. The
 * class's entity type is looked up in the given model before the base constructor runs.
 */
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Common.Resource;

namespace Dalritor.Core.DataStruct
{
    public class CombinedEntityPropertyInfo<T> : CombinedEntityPropertyInfo
        where T : BaseDalritorModelEntity
    {
        public CombinedEntityPropertyInfo(string propertyName, IModel model)
            : base(BaseDalritorModelEntity.GetEntityType<T>(model), propertyName)
        {
        }
    }
}
