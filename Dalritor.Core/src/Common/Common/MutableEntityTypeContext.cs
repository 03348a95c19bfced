using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Core.Common.Common
{
    /// <summary>
    /// A type context whose child types of a level can be changed in place, e.g. while the user
    /// selects them.
    /// </summary>
    public class MutableEntityTypeContext : EntityTypeContext
    {
        public MutableEntityTypeContext(EntityType thisType, EntityTypeContext ownerTypes)
            : base(thisType, ownerTypes)
        {
        }

        private MutableEntityTypeContext(EntityType thisType)
            : base(thisType)
        {
        }

        public static MutableEntityTypeContext CreateWithParameters(EntityType thisType, EntityType parameters, EntityType[] childTypes)
        {
            var result = new MutableEntityTypeContext(thisType) { Parameters = parameters };
            result.ChildTypes = new[] { childTypes };
            return result;
        }

        public void SetChildTypes(int level, EntityType[] childTypes)
        {
            ChildTypes[level] = childTypes;
        }
    }
}
