/*
 * Finds "Naimenovanie_izdeliya" records whose virt_Count is above 1 and loads, for each one, a
 * catalog of "Bazovij_tipovoj_sostav_objekta_TOiR" entities linked through
 * Naimenovanie_tipovogo_elementa. Several values are computed per catalog entity in the same
 * query: a joined list of counter names and counts of related real objects, resources and manual
 * data records. One GetEntitiesEx call runs the whole query tree. The result is then flattened
 * into one row for each pair of name record and catalog entity. Catalog results are looked up
 * using rootCatalogOptions as the key, so the same instance that was registered on maxOptions must
 * be used.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.Models.StandardDetailDuplicates;
using Dalritor.Toir.Entities.ToirObjectStructure;
using EntityFilter = Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Toir.Entities.Controllers.StandardDetailDuplicates
{
    public class StandardDetailDuplicatesController : IStandardDetailDuplicatesController
    {
        private readonly ISecurityService _securityService;
        private readonly IEntityManager _entityManager;
        private readonly IDataStructService _dataStructService;

        public StandardDetailDuplicatesController(ISecurityService securityService, IEntityManager entityManager, IDataStructService dataStructService)
        {
            _securityService = securityService;
            _entityManager = entityManager;
            _dataStructService = dataStructService;
        }

        public IEnumerable<StandardDetailDuplicatesItemModel> GetDuplicates()
        {
            var model = _dataStructService.GetModel();
            var stockName = model.GetEntityType("Naimenovanie_izdeliya");
            var baseElementStructType = model.GetEntityType("Bazovij_tipovoj_sostav_objekta_TOiR");

            // LoadAllChildTypes also returns subtypes of the name type; rows are sorted by Name
            // ascending.
            var maxOptions = new RetrieveOptions(stockName)
            {
                LoadAllChildTypes = true,
                OrderBy =
                    new List<OrderByProperty> {new OrderByProperty(stockName.GetProperty("Name"), SortDirection.Ascending)}
            };

            maxOptions.AddPropertyToLoad("Shifr");
            maxOptions.AddPropertyToLoad("Name");
            maxOptions.AddPropertyToLoad("Naimenovanie_RUS");
            maxOptions.AddPropertyToLoad("Chertezhnij_nomer");
            // virt_Count is loaded here and is also the property the filter below tests.
            maxOptions.AddPropertyToLoad("virt_Count");

            // Strictly greater than 1, so a name with virt_Count 1 is dropped and one with 2 is
            // kept.
            maxOptions.Filter = EntityFilter.Expression.More(
                EntityFilter.Expression.EntityProperty("virt_Count"), EntityFilter.Expression.Constant(1));

            var bazovij_tipovoj_sostav_objekta_TOiR = baseElementStructType.GetProperty("Naimenovanie_tipovogo_elementa");

            // Links catalog entities to each name record through their
            // Naimenovanie_tipovogo_elementa property.
            var rootCatalogOptions = maxOptions.AddCatalogToLoad(new RetrieveProperty(bazovij_tipovoj_sostav_objekta_TOiR, maxOptions),
                _securityService);
            rootCatalogOptions.AddPropertyToLoad("Name");
            // Loaded because the row builder reads it back through
            // Kolichestvo_schetchikovPropertyInfo.
            rootCatalogOptions.AddPropertyToLoad("Kolichestvo_schetchikov");
            rootCatalogOptions.AddPropertyToLoad("grid_Roditeli");


            // "Counters" collects the Schetchik entities that reference this entity through
            // Tipovoj_AiKI and joins their Name values with ";". It is read back below as a
            // string.
            rootCatalogOptions.AdditionalCalculatedValuesDefinition.Add(
                "Counters",
                new EntityFilter.Expressions.ListExpressions.ListToDescriptionFunction(
                    new EntityFilter.Expressions.ListExpressions.CreateReferencedListFunction(
                        new EntityFilter.Expressions.AggregateExpressions.AggregatePropertyArgumentExpression("Schetchik.Tipovoj_AiKI"),
                        null, null, null),
                    EntityFilter.Expression.Constant(";"),
                    EntityFilter.Expression.Constant(""),
                    new EntityFilter.Expressions.MultyExpressions.MultyListExpression(
                        new[] { EntityFilter.Expression.EntityProperty("Name") })));


            // Counts Bazovij_objekt_TOiR records whose Tipovoj_objekt_remonta references this
            // catalog entity.
            rootCatalogOptions.AdditionalCalculatedValuesDefinition.Add("RealBaseTOiRElementCount",
                new EntityFilter.Expressions.ListExpressions.ListCountFunction(
                    new EntityFilter.Expressions.ListExpressions.CreateReferencedListFunction(
                        new EntityFilter.Expressions.AggregateExpressions.AggregatePropertyArgumentExpression("Bazovij_objekt_TOiR.Tipovoj_objekt_remonta"),
                        null, null, null)));

            // Counts Resurs entities whose Realjnij_AiKI.Tipovoj_objekt_remonta equals the UID
            // given by the level-1 container-property expression.
            rootCatalogOptions.AdditionalCalculatedValuesDefinition.Add("RealBaseTOiRElementResursCount",
                new EntityFilter.Expressions.ListExpressions.ListCountFunction(
                    new EntityFilter.Expressions.ListExpressions.CreateByTypeListFunction(
                        new EntityFilter.Expressions.AggregateExpressions.AggregateTypeArgumentExpression("Resurs"),
                        EntityFilter.Expression.Equal(
                            EntityFilter.Expression.EntityProperty("Realjnij_AiKI.Tipovoj_objekt_remonta"),
                            new EntityFilter.Expressions.ArrayExpressions.ArrayContainerPropertyExpression("UID", 1)),
                        null, null)));

            // Counts Resurs entities that reference this entity directly through Tipovoj_AiKI, as
            // opposed to the real-object path above.
            rootCatalogOptions.AdditionalCalculatedValuesDefinition.Add("StandardBaseTOiRElementResursCount",
                new EntityFilter.Expressions.ListExpressions.ListCountFunction(
                    new EntityFilter.Expressions.ListExpressions.CreateReferencedListFunction(
                        new EntityFilter.Expressions.AggregateExpressions.AggregatePropertyArgumentExpression("Resurs.Tipovoj_AiKI"),
                        null, null, null)));

            // Same test as the real-object resource count, but applied to Dannie_ruchnie entities.
            rootCatalogOptions.AdditionalCalculatedValuesDefinition.Add("RealBaseTOiRElementDannie_ruchnieCount", new EntityFilter.Expressions.ListExpressions.ListCountFunction(
                new EntityFilter.Expressions.ListExpressions.CreateByTypeListFunction(
                    new EntityFilter.Expressions.AggregateExpressions.AggregateTypeArgumentExpression("Dannie_ruchnie"),
                    EntityFilter.Expression.Equal(
                        EntityFilter.Expression.EntityProperty("Realjnij_AiKI.Tipovoj_objekt_remonta"),
                        new EntityFilter.Expressions.ArrayExpressions.ArrayContainerPropertyExpression("UID", 1)),
                    null, null)));

            // Includes subtypes in the catalog, which is why entries are cast to base types below.
            rootCatalogOptions.LoadAllChildTypes = true;


            var requestModel = _entityManager.GetEntitiesEx(maxOptions);

            var itemList = new List<StandardDetailDuplicatesItemModel>();
            foreach (var entity in requestModel.Entities)
            {
                // Indexed by the options instance; a name record with no linked entities adds no
                // rows.
                foreach (var catalogEntity in entity.Catalogs[rootCatalogOptions])
                {
                    // Direct casts throw InvalidCastException if a loaded entity is not of the
                    // expected base type.
                    var sintobj =
                        (BaseStandardToirObject) catalogEntity.Entity;
                    itemList.Add(
                        new StandardDetailDuplicatesItemModel
                        {
                            StockName = (BaseNameToirObject) entity.Entity,
                            StandardToirObjectStructure = (BaseStandardToirObjectStructure) sintobj,
                            CountersCount = Convert.ToInt32(sintobj[BaseStandardToirObject.Kolichestvo_schetchikovPropertyInfo]),
                            CountersName = (string) catalogEntity.GetAdditionalValue( "Counters"),
                            RealDetailsCount = Convert.ToInt32(catalogEntity.GetAdditionalValue( "RealBaseTOiRElementCount")),
                            ResourcesOfStandartDetailCount = Convert.ToInt32(catalogEntity.GetAdditionalValue( "StandardBaseTOiRElementResursCount")),
                            ResourcesOfRealDetailCount = Convert.ToInt32(catalogEntity.GetAdditionalValue( "RealBaseTOiRElementResursCount")),
                            InitialDatasCount = Convert.ToInt32(catalogEntity.GetAdditionalValue( "RealBaseTOiRElementDannie_ruchnieCount"))
                        });
                }
            }

            return itemList;
        }
    }
}
