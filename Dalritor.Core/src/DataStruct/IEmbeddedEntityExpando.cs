/*
 * Lets an embedded entity be attached to its owner entity and owning property.
 */
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct
{
    public interface IEmbeddedEntityExpando
    {
        void SetOwner(IEntity owner);

        void SetOwnerProperty(IRuntimePropertyInfo property);
    }
}
