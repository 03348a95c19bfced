/*
 * Builds queries for "Spravka_tipovaya" entities whose "Modifikacii_VS" array contains an
 * aircraft's standard modification. GetStandardCertificatesForVs runs the query itself for one
 * aircraft and returns the matches with the newest "Data" first.
 * AddStandardCertificatesCatalogForVs only attaches an equivalent catalog sub-query to a caller's
 * aircraft retrieval and returns it, so the caller runs the parent query and reads each aircraft's
 * matches through the returned options. Both methods add any given property aliases to the load
 * list.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.ToirObjectStructure;
using SpravkaTipovaya = Dalritor.Toir.Entities.FlexibleResource.SpravkaTipovaya;
using EntityFilter = Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Toir.Entities.Controllers.SelectStandartCertificate
{
    public class SelectStandartCertificateController : ISelectStandartCertificateController
    {
        private readonly IEntityManager _entityManager;
        private readonly IDataStructService _dataStructService;
        private readonly ISecurityService _securityService;

        public SelectStandartCertificateController(IEntityManager entityManager,
            IDataStructService dataStructService, ISecurityService securityService)
        {
            _entityManager = entityManager;
            _dataStructService = dataStructService;
            _securityService = securityService;
        }
        
        public IEnumerable<SpravkaTipovaya> GetStandardCertificatesForVs(Aircraft aircraft, params string[] propertiesToLoad)
        {
            // A direct cast, so a standard object of another type throws InvalidCastException,
            // while a null one gives null and is handled below.
            var aircraftModification = (StandardAircraftModification) aircraft.StandardToirObject;
            
            var model = _dataStructService.GetModel();
            var entityType = model.GetEntityType("Spravka_tipovaya");
            // Matches only entities whose Modifikacii_VS array holds this exact modification
            // entity.
            var filter = EntityFilter.Expression.ArrayContains(
                EntityFilter.Expression.EntityProperty("Modifikacii_VS"),
                new IEntity[] { aircraftModification });
            
            var options = new RetrieveOptions<SpravkaTipovaya>(_dataStructService.GetModel())
            {
                Filter = filter,
                OrderBy = new[]
                {
                    new OrderByProperty(
                        new CombinedEntityPropertyInfo(entityType, "Data"),
                        SortDirection.Descending)
                }
            };
            // Each alias is resolved against the Spravka_tipovaya type, so it must name a property
            // of that type; an empty array adds nothing.
            foreach (var propertyAlias in propertiesToLoad)
            {
                options.AddPropertyToLoad(
                    new CombinedEntityPropertyInfo(entityType, propertyAlias));
            }
            
            // The options are built before this check, but a null modification returns an empty
            // list without calling the entity manager.
            if (aircraftModification == null)
            {
                return new List<SpravkaTipovaya>();
            }

            return _entityManager.GetEntities(options);
        }
        
        public RetrieveOptions<SpravkaTipovaya> AddStandardCertificatesCatalogForVs(
            RetrieveOptions<Aircraft> parentOptions, params string[] propertiesToLoad)
        {
            var model = _dataStructService.GetModel();
            var entityType = model.GetEntityType("Spravka_tipovaya");
            var childPropertyName = "Tipovoj_objekt_remonta";
            var subOptions = parentOptions.AddCatalogToLoad<SpravkaTipovaya>(model);
            // Same containment test as the single-aircraft filter, but the modification comes from
            // the level-1 container-property expression on Tipovoj_objekt_remonta instead of a
            // fixed entity; the IsNotNull term excludes containers where that property is empty.
            subOptions.Filter = EntityFilter.Expression.IsNotNull(
                                    new EntityFilter.Expressions.ArrayExpressions.ArrayContainerPropertyExpression(childPropertyName, 1))
                                & EntityFilter.Expression.ArrayContains(
                                    EntityFilter.Expression.EntityProperty("Modifikacii_VS"),
                                    new EntityFilter.Expressions.ArrayExpressions.ArrayContainerPropertyExpression(childPropertyName, 1));
                                        
            foreach (var propertyAlias in propertiesToLoad)
            {
                subOptions.AddPropertyToLoad(
                    new CombinedEntityPropertyInfo(entityType, propertyAlias));
            }
            
            // The caller keeps this instance to read the loaded catalog for each parent entity.
            return subOptions;
        }
    }
}
