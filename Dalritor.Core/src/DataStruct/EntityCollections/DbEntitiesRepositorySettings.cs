using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;

namespace Dalritor.Core.DataStruct.EntityCollections
{
    /// <summary>
    /// Настройки выборки сущностей из БД для <see cref="DbEntitiesRepository{T}"/>; они же дают
    /// настройки списка, по которым строится выборка.
    /// </summary>
    public class DbEntitiesRepositorySettings : IEntitiesRepositorySettings, IListViewFormSettingsProvider
    {
        private Expression _filter;

        public EntityType CollectionItemEntityType { get; set; }

        public IEnumerable<EntityType> PossibleChildTypes { get; set; }

        public Expression Filter
        {
            // Same rule as ListEntitiesRepositorySettings: with a container set, each read applies
            // the container's extended data to a non-empty filter.
            get { return _filter.IsNullOrEmpty() || Container == null ? _filter : _filter.ApplyExtendedData(Container, CollectionItemEntityType, null); }
            set { _filter = value; }
        }

        public IEntity Container { get; set; }

        public int? Top { get; set; }

        public bool RefreshFromDb { get; set; }

        /// <summary>Сортировка, если у хранилища не задана своя (Sort)</summary>
        public List<OrderByProperty> DefaultSort { get; set; }

        /// <summary>Загружаемые свойства; null - все свойства</summary>
        public List<CombinedEntityPropertyInfo> PropertiesToLoad { get; set; }

        public ListViewSettings ListViewSettings { get; set; }

        /// <summary>Если задан, выбираются только сущности с этими идентификаторами</summary>
        public IEnumerable<IUniqueIdentifier> UidList { get; set; }

        /// <summary>
        /// The stored (not calculated) columns of the list; with addParentProperty the parent
        /// property of a tree list is added when it is not a column.
        /// </summary>
        public static List<CombinedEntityPropertyInfo> CreatePropertiesToLoad(ListViewSettings listViewSettings, bool addParentProperty)
        {
            var result = new List<CombinedEntityPropertyInfo>();
            var view = listViewSettings?.View;
            if (view == null)
                return result;

            result.AddRange(view.Properties.Where(p => !p.IsCalculated && p.PropertyInfo != null).Select(p => p.PropertyInfo));
            if (addParentProperty && view.ParentPropertyInfo != null && result.All(p => p.Name != view.ParentPropertyInfo.Name))
                result.Add(view.ParentPropertyInfo);
            return result;
        }
    }
}
