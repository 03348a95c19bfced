namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.Arrays;
    using Dalritor.Core.DataStruct.CustomModel;
    using Dalritor.Core.DataStruct.EntityFilter;
    using Dalritor.Core.DataStruct.EntityFilter.Expressions;
    using Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
    using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
    using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
    using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
    using static Dalritor.Core.DataStruct.RetrieveOptions;
    using Dalritor.Toir.Entities.Dictionary;

    /// <summary>
    /// Описывает объект базового справочника "Базовый типовой состав объекта ТОиР".
    /// </summary>
    public class BaseStandardToirObjectStructure : BaseStandardToirObject
    {
        /// <summary>
        /// Идентификатор типа сущности элемента справочника "Базовый типовой состав объекта ТОиР".
        /// </summary>
        public const string Type = "Bazovij_tipovoj_sostav_objekta_TOiR";
        /// <summary>
        /// Поиск модификаций вс, в которые включены данные плейсхолдеры с их древовидной структурой
        /// </summary>
        /// <param name="standardToirObjects">
        /// Типовые объекты
        /// </param>
        /// <param name="entityManager">
        /// Менеджер сущностей
        /// </param>
        /// <param name="model">
        /// Модель
        /// </param>
        /// <returns>
        /// Типовые структуры ВС
        /// </returns>
        public static IEnumerable<StandardAircraftModification> GetContainingAircraftModifications(
            IEnumerable<BaseStandardToirObjectStructure> standardToirObjects,
            IEntityManager entityManager,
            IModel model)
        {
            if (standardToirObjects == null)
            {
                throw new ArgumentNullException(nameof(standardToirObjects));
            }

            // The input is materialised once, so a lazy sequence is enumerated only a single time,
            // and the array can be passed straight to the In expression.
            IEntity[] objectArray = standardToirObjects.ToArray();

            // An empty input returns an empty result without querying the entity manager.
            if (objectArray.Length == 0)
            {
                return Enumerable.Empty<StandardAircraftModification>();
            }

            // The anchor picks inclusion links whose Izdelie is one of the given objects. The
            // recursion step compares UIDs against the Izdelie and Izdelie_roditelj container
            // properties, so the search climbs the inclusion tree level by level.
            var recursionDefinition = new RecursionDefinition
            {
                AnchorCondition = Expression.In(Expression.EntityProperty("Izdelie"), objectArray),
                RecursionExpression = new ListContainsFunction(
                    new CreateByTypeListFunction(
                        new AggregateTypeArgumentExpression(BaseStandardToirObject.Type),
                        Expression.Equal(Expression.EntityProperty("UID"), new ArrayContainerPropertyExpression("Izdelie", 1))
                        & Expression.Equal(Expression.EntityProperty("UID"), new ArrayContainerPropertyExpression("Izdelie_roditelj", 2))),
                    new NullFunction())
            };

            // Distinct keeps the recursion from returning the same link twice when several objects
            // share an ancestor.
            var retrieveOptions = new RetrieveOptions<IncludedInToirObjectStructure>(model)
            {
                Recursion = recursionDefinition,
                Distinct = true
            };

            var structureLinkProperties = retrieveOptions.AddPropertyToLoad("Izdelie_roditelj");
            structureLinkProperties.LoadReferencePropertyEntityTypes = true;
            // Parent entity types are loaded with modifications as the possible type, so the
            // OfType filter below can recognise modifications. Parents of other types are dropped
            // there.
            structureLinkProperties.PossibleChildTypes = new[] { model.GetEntityType("Modifikaciya_tipa_VS") };
            
            // Name, identifier and the fake flag of each parent are loaded with the query, so
            // callers can read them from the returned modifications.
            retrieveOptions.AddPropertyToLoad("Izdelie_roditelj.Name");
            retrieveOptions.AddPropertyToLoad("Izdelie_roditelj.Identifikator");
            retrieveOptions.AddPropertyToLoad("Izdelie_roditelj.Fiktivnostj_objekta");

            // Several links can lead to the same modification, so duplicates are removed again
            // after taking the parents. Select, OfType and Distinct are deferred until the result
            // is enumerated.
            var result = entityManager.GetEntities(retrieveOptions)
                             .Select(place => place.Parent).OfType<StandardAircraftModification>()
                             .Distinct();

            return result;
        }

        /// <summary>
        /// Возвращает список типовых структур, в состав которых входят текущие объекты,
        /// пропуская фиктивные и системные уровни.
        /// </summary>
        /// <param name="standardToirObjects">
        /// Текущие объекты.
        /// </param>
        /// <param name="entityManager">
        /// Менеджер сущностей.
        /// </param>
        /// <returns>
        /// Типовые структуры, в состав которых входят текущие объекты.
        /// </returns>
        public static IEnumerable<BaseStandardToirObjectStructure> GetSuitableForInstalationParents(
            IEnumerable<BaseStandardToirObjectStructure> standardToirObjects,
            IEntityManager entityManager)
        {
            if (standardToirObjects == null)
            {
                throw new ArgumentNullException(nameof(standardToirObjects));
            }

            // This is the current level of the upward walk; it starts with the given objects
            // themselves.
            IEntity[] currentPage = standardToirObjects.ToArray();
            // The set stores a parent only once, even if several objects or levels reach it.
            var target = new HashSet<BaseStandardToirObjectStructure>();
            if (currentPage.Length == 0)
            {
                return Enumerable.Empty<BaseStandardToirObjectStructure>();
            }

            // Each pass loads the structures that directly contain the current level. The walk
            // ends when a level has no parents, or when all its parents are real.
            while (currentPage.Length != 0)
            {
                var expression = Expression.In(Expression.EntityProperty("Izdelie"), currentPage);
                var parentStructs = entityManager.GetEntities<IncludedInToirObjectStructure>(expression, null).Select(p => p.Parent)
                    .OfType<BaseStandardToirObjectStructure>()
                    .ToArray();
                // Only parents that are neither fake nor system are collected.
                target.UnionWith(parentStructs.Where(p => !p.IsFake() && !p.IsSystem()));
                // Fake and system parents are skipped but become the next level, so their own
                // parents are reached through them.
                currentPage = parentStructs.Where(p => p.IsFake() || p.IsSystem()).ToArray();
            }

            return target;
        }

        /// <summary>
        /// Метод возвращает список всех типовых структур.
        /// </summary>
        /// <param name="entityManager">
        /// Менеджер сущностей
        /// </param>
        /// <param name="model">
        /// Модель
        /// </param>
        /// <param name="additionalPropertiesToLoad">
        /// Свойства типовых структур, которые нужно загрузить дополнительно
        /// </param>
        /// <returns>
        /// Список типовых структур
        /// </returns>
        public static IEnumerable<BaseStandardToirObjectStructure> GetAllStandardToirObjectStructures(
            IEntityManager entityManager,
            IModel model,
            params string[] additionalPropertiesToLoad)
        {
            // With LoadAllChildTypes, structures of derived types are returned as well, and all
            // their properties are loaded.
            var retrieveOptions = new RetrieveOptions<BaseStandardToirObjectStructure>(model)
            {
                LoadAllChildTypes = true,
                LoadAllProperties = true
            };

            // The cipher and drawing number of the standard element name are loaded together with
            // each structure.
            retrieveOptions.AddPropertyToLoad("Naimenovanie_tipovogo_elementa.Shifr");
            retrieveOptions.AddPropertyToLoad("Naimenovanie_tipovogo_elementa.Chertezhnij_nomer");

            // Without extra arguments the array is empty and nothing more is added. An explicit
            // null instead of an array makes this loop throw.
            foreach (string property in additionalPropertiesToLoad)
            {
                retrieveOptions.AddPropertyToLoad(property);
            }

            return entityManager.GetEntities(retrieveOptions);
        }

        /// <summary>Конструктор для создания объекта сущности типа <see cref="BaseStandardToirObjectStructure"/></summary>
        /// <param name="entityType">Тип сущности</param>
        /// <param name="entityManager">Хранилище объектов предметной области</param>
        public BaseStandardToirObjectStructure(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        { }

        /// <summary>
        /// The accessors below read and write through these property infos. They are assigned only
        /// from within this assembly and must be set before any accessor is used.
        /// </summary>
        public static IModelPropertyInfo StockNamePropertyInfo { get; internal set; }
        
        public static IModelPropertyInfo virt_V_sostave_ModifikacijPropertyInfo { get; internal set; }
        
        public static IModelPropertyInfo Naimenovanie_RUS_ENGPropertyInfo { get; internal set; }
        
        public BaseNameToirObject StockName
        {
            get
            {
                return (BaseNameToirObject)this[StockNamePropertyInfo];
            }

            set
            {
                this[StockNamePropertyInfo] = value;
            }
        }
        
        /// <summary>
        /// This is read-only; there is no setter for the modifications list.
        /// </summary>
        public IArrayType<StandardAircraftModification> virt_V_sostave_Modifikacij
        {
            get
            {
                return (IArrayType<StandardAircraftModification>)this[virt_V_sostave_ModifikacijPropertyInfo];
            }

        }
        
        public string Naimenovanie_RUS_ENG
        {
            get
            {
                return (string)this[Naimenovanie_RUS_ENGPropertyInfo];
            }

            set
            {
                this[Naimenovanie_RUS_ENGPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Определяет имена свойств класса <see cref="BaseStandardToirObjectStructure"/>
        /// </summary>
        public new class PropertyName : BaseStandardToirObject.PropertyName
        {
            /// <summary>
            /// Имя свойства <see cref="StockName"/> - Наименование типового элемента
            /// </summary>
            public const string StockName = "Naimenovanie_tipovogo_elementa";

            /// <summary>
            /// Имя свойства <see cref="virt_V_sostave_Modifikacij"/> - В составе модификаций ВС
            /// </summary>
            public const string virt_V_sostave_Modifikacij = "virt_V_sostave_modifikacijVS";

            /// <summary>
            /// Имя свойства <see cref="Naimenovanie_RUS_ENG"/> - Наименование
            /// </summary>
            public const string Naimenovanie_RUS_ENG = "Naimenovanie_RUS_ENG";

        }
    }
}
