/*
 * A query structure node for a catalog, identified by CatalogKey. It stops alias walks, and its
 * key becomes part of GetTableKey.
 */
using Dalritor.Core.DataStruct;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class CatalogQueryStructureElement : BaseQueryStructureElement
    {
        private readonly EntityType _type;

        public CatalogQueryStructureElement(EntityType type, string key)
        {
            _type = type;
            CatalogKey = key;
        }

        public string CatalogKey { get; }

        public override EntityType Type
        {
            get { return _type; }
        }
    }
}
