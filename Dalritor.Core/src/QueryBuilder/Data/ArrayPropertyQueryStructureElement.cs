/*
 * A query structure node for an array property. Its Type is the array's element type, and the base
 * class walks treat it as a table boundary.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class ArrayPropertyQueryStructureElement : PropertyQueryStructureElement
    {
        public ArrayPropertyQueryStructureElement(IRuntimePropertyInfo property) : base(property)
        {
        }

        public override EntityType Type
        {
            get
            {
                return Property.GetArrayElementType();
            }
        }
    }
}
