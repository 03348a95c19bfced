/*
 * Wraps a single EntityType as a query structure element and returns it through the overridden
 * Type property.
 */
using System;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct
{
    public class TypeQueryStructureElement : BaseQueryStructureElement
    {
        private readonly EntityType _type;

        public TypeQueryStructureElement(EntityType type)
        {
            // A null type is stored as given, because no check is made here.
            _type = type;
        }


        public override EntityType Type => _type;
    }
}
