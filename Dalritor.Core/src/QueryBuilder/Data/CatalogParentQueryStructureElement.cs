/*
 * A query structure node holding an entity type and table name fixed at construction; the base
 * class walks give it no special handling.
 */
using Dalritor.Core.DataStruct;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class CatalogParentQueryStructureElement : BaseQueryStructureElement
    {
        public CatalogParentQueryStructureElement(EntityType type, string tableName)
        {
            Type = type;
            TableName = tableName;
        }

        public string TableName { get; }

        public override EntityType Type { get; }
    }
}
