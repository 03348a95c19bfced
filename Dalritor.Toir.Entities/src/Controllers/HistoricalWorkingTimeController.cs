/*
 * Loads historical records whose linked Rejs start date falls in a date range, along with the
 * Schetchik entities that share the first record's standard object, and wraps both in a
 * HistoricalWorkingTimeModel. GetModel runs two queries in order: it filters and loads the
 * records, then uses one of them to key the Schetchik query. The EntityType property resolves the
 * record type by name from the same data model service.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models;
using Dalritor.Toir.Interfaces.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Toir.Entities.Controllers
{
    public class HistoricalWorkingTimeController : IHistoricalWorkingTimeController
    {
        private readonly IDataStructService _dataStructService;
        private readonly IEntityManager _entityManager;

        public HistoricalWorkingTimeController(IDataStructService dataStructService, IEntityManager entityManager)
        {
            _dataStructService = dataStructService;
            _entityManager = entityManager;
        }

        public HistoricalWorkingTimeModel GetModel(Expression filter, DateTime dateFrom, DateTime? dateTo = null, bool refreshFromDb = false)
        {
            var model = _dataStructService.GetModel();
            // The caller's filter is narrowed with an inclusive lower bound on Rejs.StartDate. The
            // upper bound is added only when dateTo is given, so a null dateTo leaves the range
            // open-ended.
            filter &= Expression.MoreOrEqual(Expression.EntityProperty("Rejs.StartDate"), dateFrom);
            if (dateTo.HasValue)
            {
                filter &= Expression.LessOrEqual(Expression.EntityProperty("Rejs.StartDate"), dateTo.Value);
            }
            var options = new RetrieveOptions<DannieIstoricheskie>(model)
            {
                Filter = filter,
                LoadAllProperties = true,
                LoadReferencePropertyEntityTypes = true,
                RefreshFromDb = refreshFromDb
            };
            options.AddPropertyToLoad("Realjnij_AiKI.Name", null, true);

            // Each record's Schetchik reference is loaded with its Name, its
            // Spravochnik_schetchikov reference and the nested Tip_dannih path.
            var schetchikProperty = options.AddPropertyToLoad(nameof(Schetchik), null, true);
            var schetchikEntityType = _dataStructService.GetModel().GetEntityType(nameof(Schetchik));
            schetchikProperty.AddPropertyToLoad(new CombinedEntityPropertyInfo(schetchikEntityType, "Name"), null);
            schetchikProperty.AddPropertyToLoad(new CombinedEntityPropertyInfo(schetchikEntityType, "Spravochnik_schetchikov"), true);
            schetchikProperty.AddPropertyToLoad(new CombinedEntityPropertyInfo(schetchikEntityType, "Spravochnik_schetchikov.Edinica_izmereniya.Tip_dannih"), true);

            var entities = _entityManager.GetEntities<DannieIstoricheskie>(options);
            IEnumerable<ICounter> counters = Enumerable.Empty<ICounter>();

            // When no record matches, counters stays empty and no second query runs.
            if (entities.Any())
            {
                // Only the first record's Realjnij_AiKI.StandardToirObject.Uid keys the Schetchik
                // query, so records tied to other standard objects add no counters.
                var tipovoj_AiKI = entities.First().Realjnij_AiKI.StandardToirObject.Uid;
                var counterFilter = Expression.Equal(Expression.EntityProperty("Tipovoj_AiKI"), tipovoj_AiKI);
                counters = _entityManager.GetEntities<Schetchik>(new RetrieveOptions<Schetchik>(model)
                {
                    Filter = counterFilter,
                    LoadAllProperties = true
                });
            }

            return new HistoricalWorkingTimeModel(counters, entities);
        }

        /// <summary>
        /// The type is looked up by name on every access, not cached.
        /// </summary>
        public EntityType EntityType
        {
            get
            {
                return _dataStructService.GetModel().GetEntityType("Dannie_istoricheskie");
            }
        }
    }
}
