/*
 * Loads data for the entities of one subtype in a single batch call to the entity manager. The
 * entities of type TSubtype are selected, their UIDs are gathered into retrieve options, and
 * GetEntities is called once for all of them. Entities of any other type are ignored.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct
{
    public static class LoadHelper
    {
        public static void LoadSubtype<TSubtype>(IEnumerable<IEntity> entities, IEntityManager entityManager, List<string> propertiesToLoad = null)
            where TSubtype : BaseDalritorModelEntity
        {
            var typeEntities = entities.OfType<TSubtype>().Cast<IEntity>().ToArray();
            // When no entity is of type TSubtype, the method returns before touching the model or
            // the entity manager.
            if (!typeEntities.Any())
                return;

            // The model of the first matching entity is used for the whole batch, so all entities
            // are expected to belong to one model.
            var options = new RetrieveOptions<TSubtype>(typeEntities.First().EntityType.Model)
            {
                UidList = typeEntities.Select(e => e.UID),
                LoadAllProperties = true,
                LoadAllChildTypes = true
            };

            if (propertiesToLoad == null)
            {
                options.LoadAllProperties = true;
            }
            else
            {
                var entityType = BaseDalritorModelEntity.GetEntityType<TSubtype>(typeEntities.First().EntityType.Model);
                // Each given name is resolved with GetProperty on the TSubtype entity type and
                // wrapped as a RetrieveProperty bound to these options. A null list instead leaves
                // the load-all setting in place.
                options.PropertiesToLoad = propertiesToLoad.Select(p => new RetrieveProperty(entityType.GetProperty(p), options)).ToList();
            }

            entityManager.GetEntities(options);
        }
    }
}
