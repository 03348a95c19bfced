using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.Security;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.QueryBuilder.Data
{
    /// <summary>
    /// Параметры для загрузки объекта
    /// </summary>
    public abstract class BaseRetrieveOptions
    {
        /// <summary>
        /// Создает класс при помощи RetrievePropertyHelper
        /// </summary>
        protected BaseRetrieveOptions()
        {
            // Defaults: no sorting, main table alias "t", and empty property, calculated value and
            // catalog collections, so none of them starts as null.
            _orderBy = new OrderByProperty[0];
            PossibleChildTypes = null;
            MainTableAlias = "t";
            PropertiesToLoad = new List<RetrieveProperty>();
            AdditionalCalculatedValuesDefinition = new Dictionary<string, Expression>();
            Catalogs = new Dictionary<string, RetrieveOptions>();
        }

        /// <summary>
        /// Элемент структуры запроса
        /// </summary>
        public BaseQueryStructureElement QueryStructureElement { get; set; }

        /// <summary>
        /// Используется для хранения ссылки на родительский объект
        /// </summary>
        internal BaseRetrieveOptions ParentRetrievOptions;

        /// <summary>
        /// Nearest ancestor that is a RetrieveOptions; parents of other option types are skipped,
        /// and the result is null at the top.
        /// </summary>
        public RetrieveOptions ParentOptions
        {
            get
            {
                if (ParentRetrievOptions == null)
                {
                    return null;
                }
                var parentRetrieveOptions = ParentRetrievOptions as RetrieveOptions;
                if (parentRetrieveOptions == null)
                {
                    return ParentRetrievOptions.ParentOptions;
                }
                return parentRetrieveOptions;
            }
        }

        internal void SetParentOptions(BaseRetrieveOptions parentOptions)
        {
            ParentRetrievOptions = parentOptions;
        }

        /// <summary>
        /// Загрузка иерархии каталогов, содержащих ссылку на основной объект
        /// </summary>
        public Dictionary<string, RetrieveOptions> Catalogs { get; set; }

        /// <summary>
        /// Устанавливается в true, если объекты могут повторятся (используется в случае если есть фильтр по массиву)
        /// </summary>
        public bool Distinct { get; set; }

        /// <summary>
        /// Размер страницы при разбиении на страницы
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// Текущий индекс текущей страницы при разбиении на страницы
        /// </summary>
        public int? PageIndex { get; set; }

        /// <summary>
        /// Начиная с какого элемента загружается объект
        /// </summary>
        public int? RecordOffset { get; set; }

        /// <summary>
        /// Число загружаемых элементов
        /// </summary>
        public int? RecordCount { get; set; }

        private Expression _filter = Expression.Empty;

        /// <summary>
        /// Вычисляемое выражение, используется для фильтрации
        /// </summary>
        public Expression Filter 
        { 
            get { return _filter; } 
            // Null is stored as Expression.Empty, so Filter is never null and And can always be
            // called on it.
            set { _filter = value ?? Expression.Empty; } 
        }

        /// <summary>
        /// Тип объекта
        /// </summary>
        public abstract EntityType EntityType { get; }

        /// <summary>
        /// Возможные дочернии типы, в которые требуется произвести приведение
        /// </summary>
        public IEnumerable<EntityType> PossibleChildTypes { get; set; }

        /// <summary>
        /// Свойства объекта для загрузки
        /// </summary>
        public List<RetrieveProperty> PropertiesToLoad { get; set; }

        /// <summary>
        /// Дополнительные вычисляемые значения
        /// </summary>
        public IDictionary<string, Expression> AdditionalCalculatedValuesDefinition { get; set; }

        /// <summary>
        /// Свойства объекта для загрузки
        /// </summary>
        /// <returns>Массив свойств для загрузки</returns>
        public IEnumerable<RetrieveProperty> GetPropertiesToLoad()
        {
            return PropertiesToLoad;
        }

        /// <summary>
        /// Свойства объекта для сортировки Сортировка по массиву не возможна!!!
        /// </summary>
        public IEnumerable<OrderByProperty> OrderBy
        {
            get { return _orderBy; }
            // The sequence is copied into an array when set, so later changes to the source are
            // not seen; null becomes an empty array.
            set { _orderBy = value != null ? value.ToArray() : new OrderByProperty[0]; }
        }

        /// <summary>
        /// Порядок сортировки
        /// </summary>
        public IEnumerable<Tuple<CombinedEntityPropertyInfo, bool>> OrderProperties
        {
            // True in each tuple means ascending order.
            get { return OrderBy.Select(obp=>new Tuple<CombinedEntityPropertyInfo, bool>(obp.Property, obp.Direction==SortDirection.Ascending)); }
            set { OrderBy = value?.Select(op=>new OrderByProperty(op.Item1, op.Item2 ? SortDirection.Ascending : SortDirection.Descending)) ?? Enumerable.Empty<OrderByProperty>(); }
        }

        private OrderByProperty[] _orderBy;
        

        /// <summary>
        /// Количество объектов уже загружено (для того чтобы расчитать смещение)
        /// </summary>
        public int? AlrearyKnownEntitiesCount { get; set; }

        /// <summary>
        /// Загружать объекты ссылающиеся на этот
        /// </summary>
        public virtual bool LoadReferencePropertyEntityTypes { get; set; }

        /// <summary>
        /// Загружать все(все!) дочерние свойства для свойств которые являются ссылкой
        /// </summary>
        public virtual bool LoadAllProperties { get; set; }

        /// <summary>
        /// Загружать объекты ссылающиеся на этот для свойств которые являются ссылкой
        /// </summary>
        /// <remarks>
        /// Ее значение должно быть переопределенно в наследниках!!!
        /// </remarks>
        public abstract bool LoadReferencePropertyDisplayNames { get; set; }

        /// <summary>
        /// Загружать объекты ссылающиеся на этот для свойств которые являются ссылкой из массива
        /// </summary>
        public virtual bool LoadArrayProperties { get; set; }

        ///<summary>
        /// Загружать всех потомков элемента
        ///</summary>
        public virtual bool LoadAllChildTypes { get; set; }

        /// <summary>
        /// Псевдоним основной таблицы
        /// </summary>
        public string MainTableAlias { get; set; }

        /// <summary>
        /// Добавляет каталог с состоящий только из одного типа 
        /// <remarks>
        /// Фильтр должен быть задан в ручную!
        /// </remarks>
        /// </summary>
        /// <param name="catalogProperty">Свойство каталога</param>
        /// <param name="securityService">Сервис для проверки прав</param>
        public RetrieveOptions AddCatalogToLoad(RetrieveProperty catalogProperty, ISecurityService securityService)
        {
            var catalogRetrieveOptions = catalogProperty.ConvertToRetrievOptions("c", this, securityService);
            catalogRetrieveOptions.SetParentOptions(this);
            // Catalog rows are limited to those whose catalog property equals the UID of the owner
            // entity, ANDed with any filter already built.
            catalogRetrieveOptions.Filter = catalogRetrieveOptions.Filter.And(Expression.Equal(Expression.EntityProperty(catalogProperty.Property.Name), new ArrayContainerPropertyExpression("UID", 1)));
            // The key ends in the current catalog count, so adding the same property twice still
            // gives unique keys, e.g. "Doc.Items_0", then "Doc.Items_1".
            Catalogs.Add(
                catalogProperty.Property.ReflectedType.Name + "." + catalogProperty.Property.Name + "_" +
                Catalogs.Count, catalogRetrieveOptions);
            return catalogRetrieveOptions;
        }

        /// <summary>
        /// Добавляет каталог без фильтрация по связи (только по фильтру)
        /// <remarks>
        /// Фильтр должен быть задан в ручную!
        /// </remarks>
        /// </summary>
        /// <param name="refType">Тип элеметов каталога</param>
        public RetrieveOptions AddCatalogToLoad(EntityType refType)
        {
            // The alias is derived from the parent's alias, e.g. "t_c_Product", so nested catalog
            // tables get different aliases.
            RetrieveOptions catalogRetrieveOptions = new RetrieveOptions(refType) { MainTableAlias = MainTableAlias + "_c_" + refType.Name };
            catalogRetrieveOptions.SetParentOptions(this);
            // No link filter is added here; the caller must set Filter, or the catalog is loaded
            // with no link to this object.
            Catalogs.Add(refType.Name + ".__ByFilter__" + Catalogs.Count, catalogRetrieveOptions);
            return catalogRetrieveOptions;
        }

        /// <summary>
        /// Добавляет каталог без фильтрация по связи (только по фильтру)
        /// <remarks>
        /// Фильтр должен быть задан в ручную!
        /// </remarks>
        /// </summary>
        public RetrieveOptions<T> AddCatalogToLoad<T>(IModel model) where T : BaseDalritorModelEntity
        {
            var catalogRetrieveOptions = new RetrieveOptions<T>(model);
            var reftype = catalogRetrieveOptions.EntityType;
            catalogRetrieveOptions.MainTableAlias = MainTableAlias + "_c_" + reftype.Name;
            catalogRetrieveOptions.SetParentOptions(this);
            Catalogs.Add(reftype.Name + ".__ByFilter__" + Catalogs.Count, catalogRetrieveOptions);
            return catalogRetrieveOptions;
        }

        /// <summary>
        /// Проверка каталогов
        /// </summary>
        public void CheckCatalogs()
        {
            // A property or catalog that has catalogs of its own must load reference display
            // names; the check runs down the whole tree.
            foreach (var prop in PropertiesToLoad)
            {
                if (prop.Catalogs.Count > 0)
                {
                    prop.LoadReferencePropertyDisplayNames = true;
                }

                prop.CheckCatalogs();
            }

            foreach (var cat in Catalogs.Values)
            {
                if (cat.Catalogs.Count > 0)
                {
                    cat.LoadReferencePropertyDisplayNames = true;
                }

                cat.CheckCatalogs();
            }
        }

        /// <summary>
        /// Get reference to query statements.
        /// </summary>
        private OrderedDictionary<BaseRetrieveOptions, Dalritor.Core.QueryBuilder.Data.SqlSelectQuery> _queryStatements;

        /// <summary>
        /// Use this reference to query statements. This allow to change the list of queries clalled from base entity.
        /// </summary>
        public OrderedDictionary<BaseRetrieveOptions, SqlSelectQuery> QueryStatements
        {
            // Child options share the top-level options' query list, so all queries collect in one
            // ordered dictionary; only the top one's field is read.
            get { return ParentOptions != null ? ParentOptions.QueryStatements : _queryStatements; }
            internal set { _queryStatements = value; }
        }

        /// <summary>
        /// Properties to grouping by for report
        /// </summary>
        public IEnumerable<IRuntimePropertyInfo> PropertiesToGroupBy => ParentRetrievOptions != null ? ParentRetrievOptions.PropertiesToGroupBy :
            _propertiesToGroupBy ?? (_propertiesToGroupBy = new List<IRuntimePropertyInfo>());

        private List<IRuntimePropertyInfo> _propertiesToGroupBy = null;
        protected void AddPropertyToGroupBy(IRuntimePropertyInfo propertyToGroupBy)
        {
            if (_propertiesToGroupBy == null)
            {
                _propertiesToGroupBy = new List<IRuntimePropertyInfo>();
            }
            _propertiesToGroupBy.Add(propertyToGroupBy);
        }

        /// <summary>
        /// For loading data to report only. Data for build nite parameters.
        /// </summary>
        public IDictionary<string, string> ReportParametersData { get; set; }

        public Nullable<int> Top { get; set; }
    }
}
