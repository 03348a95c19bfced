/*
 * Holds the settings for an in-memory repository. When a non-empty filter and a Container are both
 * set, reading Filter returns the stored filter with the container's extended data applied, and
 * this is recomputed on each read. The setter stores the raw expression.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Core.DataStruct.EntityCollections
{
    public class ListEntitiesRepositorySettings : IEntitiesRepositorySettings
    {
        private Expression _filter;
        public EntityType CollectionItemEntityType { get; set; }
        public IEnumerable<EntityType> PossibleChildTypes { get; set; }

        public Expression Filter
        {
            get { return _filter.IsNullOrEmpty() || Container == null ? _filter : _filter.ApplyExtendedData(Container,CollectionItemEntityType,null); }
            set { _filter = value; }
        }

        public IEntity Container { get; set; }
        public int? Top { get; set; }
        public bool RefreshFromDb { get; set; }
    }
}
