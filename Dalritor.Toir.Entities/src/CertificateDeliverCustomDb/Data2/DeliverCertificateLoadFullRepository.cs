using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Dalritor.Core.Extensions;// MaybeGet
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.Services;// IDataStructService
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.Common;// DbHelper, UniqueIdentifierHelper
using Dalritor.Toir.Algorithms.Resource;// ResourceCounterClassComparer
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.Helpers;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.History;
using Dalritor.Toir.Entities.Planning;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.DeliverCertificate;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Helpers;// ValueHelper
using Dalritor.Toir.Interfaces.Manager;
using Dalritor.ModelServices;
using EntityFilter = Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb.Data2
{
    /// <summary> Реализует интерфейс для загрузки данных согласно структуре. Выбранные данные кэшируются и обновляются при переходе к более поздней дате.
    /// Исторические значения, рассчитанные между вызовами, дописываются в кэш. </summary>
    public class DeliverCertificateLoadFullRepository : IDeliverCertificateLoadRepository
    {
        private readonly IDataStructService _dataStructService;
        private readonly IEntityManager _entityManager;
        /// <summary>
        /// Runs the raw historical-data query in GetHistoricalData.
        /// </summary>
        private readonly ISqlAdapter _sqlAdapter;
        private readonly IModelLogService _logService;
        /// <summary> Компаратор ресурсов по классу счетчика. Используется для отбора одного действующего ресурса на каждый класс счетчика</summary>
        private static readonly ResourceCounterClassComparer<Deliver2Resource> _resourceComparer = new ResourceCounterClassComparer<Deliver2Resource>();

        /// <summary>
        /// Orders counter totals by DateTime only, so that MergeSorter in UpdateCounterTotalValues
        /// can merge several date-sorted sources into one chronological sequence.
        /// </summary>
        private class TotalValueDateComparer : IComparer<ICounterTotalValue>
        {
            public int Compare(ICounterTotalValue x, ICounterTotalValue y) => DateTime.Compare(x.DateTime, y.DateTime);
        }
        /// <summary>
        /// The comparer keeps no state, so one static instance serves every call.
        /// </summary>
        private static readonly TotalValueDateComparer _totalValueDateComparer = new TotalValueDateComparer();

        /// <summary> Выбирает последнюю историческую запись по каждой паре деталь/счетчик (при наличии фильтра - только до указанной даты),
        /// используя временную таблицу</summary>
        private const string QUERY_HISTORICAL_DATA =
@"
WITH
X AS (
	SELECT
		[UID] AS [data_uid],
		ROW_NUMBER() OVER (PARTITION BY [Realjnij_AiKI], [Schetchik] ORDER BY [Data] DESC) AS rn
	FROM model.[Dannie_istoricheskie]
	{0}
)
SELECT [data_uid] INTO #hist FROM X WHERE rn = 1;

SELECT [Data]
      ,[Name]
      ,[Narabotka]
      ,[Narabotka_Garantiya]
      ,[Narabotka_PPR]
      ,[Narabotka_SNE]
      ,[Realjnij_AiKI]
      ,[Rejs]
      ,[Schetchik]
      ,[UID]
FROM #hist
INNER JOIN [model].[Dannie_istoricheskie] ON [data_uid] = [UID];

DROP TABLE #hist;
";
        /// <summary> Фильтр исторических данных: записи строго до указанной даты
        /// </summary>
        private const string QUERY_HISTORICAL_DATA_FILTER = @"WHERE [Data] < @date";
        /// <summary>
        /// Filled by LogActionTo during loading and exposed through Warnings; it is emptied only by
        /// ClearWarnings, so messages from repeated loads accumulate.
        /// </summary>
        private readonly List<string> _warnings = new List<string>();
        
        /// <summary>
        /// No data is loaded here; the caches stay empty until the first public request.
        /// </summary>
        public DeliverCertificateLoadFullRepository(IDataStructService dataStructService, IEntityManager entityManager,  ISqlAdapter sqlAdapter, IModelLogService logService)
        {
            _dataStructService = dataStructService;
            _entityManager = entityManager;
            _sqlAdapter = sqlAdapter;
            _logService = logService;
        }

        /// <summary> Возвращает данные, обновляя кэш до указанной даты </summary>
        private TimeDependentCache GetCacheForDate(DateTime? structureDate, DateTime totalValuesDate, DateTime resourcesAndProcessesDate)
        {
            // UpdateCacheFromDate returns the previous snapshot, a rolled-forward one or a fully
            // rebuilt one. Storing the result means the next call builds on it, and
            // SaveHistoricalValues appends to it.
            var newCache = UpdateCacheFromDate(_structureAtDateCache, structureDate, totalValuesDate, resourcesAndProcessesDate);
            _structureAtDateCache = newCache;
            return newCache;
        }

        /// <summary> Получает графики работы оборудования, виды счетчиков и т.д. </summary>
        private StationaryCache GetStationaryCache()
        {
            // A new stationary cache is built on each call. The shared path calls this only when
            // no snapshot exists yet, while the two "WithActual" public methods call it every
            // time.
            var cache = new StationaryCache();

            // Единицы измерений
            var model = _dataStructService.GetModel();
            var unitsRetrieveOptions = new RetrieveOptions<EdinicaIzmereniyaResursov>(_dataStructService.GetModel())
            {
                LoadAllProperties = true,
                LoadReferencePropertyEntityTypes = true
            };
            cache.EdinicaIzmereniyaResursov = _entityManager.GetEntities<EdinicaIzmereniyaResursov>(unitsRetrieveOptions).ToArray();

            // Селектируем список базовых типовых объектов ТОиР.
            var standardObjectOption = new RetrieveOptions<BaseStandardToirObject>(_dataStructService.GetModel())
            {
                LoadAllChildTypes = true,
                LoadAllProperties = true,
                LoadReferencePropertyEntityTypes = true
            };

            // Standard objects become lightweight wrappers keyed by Uid. ToDictionary throws on a
            // duplicate Uid. Every later standardDetails[...] lookup requires the referenced
            // standard object to be among those loaded here, otherwise the indexer throws.
            var standardDetails = _entityManager.GetEntities<BaseStandardToirObject>(standardObjectOption)
                                                .Cast<IStandardDetail>()
                                                .Select(detail => new Deliver2StandardDetail
                                                                  {
                                                                      Name = detail.Name,
                                                                      Uid = detail.Uid
                                                                  })
                                                .ToDictionary(e => e.Uid);

            cache.StandardDetails = standardDetails;
           
            #region Виды Счетчиков
            var counterClassOptions = new RetrieveOptions<SpravochnikVidovSchetchikov>(_dataStructService.GetModel())
            {
                LoadAllProperties = true,
                LoadReferencePropertyEntityTypes = true
            }; 

            // The key is the loaded counter class entity itself, so later lookups by
            // counter.CounterClass or resource.CounterClass succeed only when that reference
            // equals the entity loaded here.
            var counterClasses = _entityManager.GetEntities<SpravochnikVidovSchetchikov>(counterClassOptions)
                                               .Cast<ICounterClass>()
                                               .ToDictionary(counterClass => counterClass, 
                                                             counterClass => 
                                                                new Deliver2CounterClass
                                                                { 
                                                                    Uid = counterClass.Uid,
                                                                    Name = counterClass.Name,
                                                                    CalendarCounterType = counterClass.CalendarCounterType,
                                                                    CounterType = counterClass.CounterType,
                                                                    IsCalendar = counterClass.IsCalendar,
                                                                    ValueType = counterClass.ValueType
                                                                });
            cache.CounterClasses = counterClasses;
            #endregion

            #region Счетчики
            var counterOptions = new RetrieveOptions<Schetchik>(_dataStructService.GetModel())
            {
                LoadAllProperties = true,
                LoadReferencePropertyEntityTypes = true
            };
            // LogActionTo always returns false, so a counter without a standard object is logged,
            // added to the warnings and then dropped by the Where.
            var counters = _entityManager.GetEntities<Schetchik>(counterOptions)
                                         .Cast<ICounter>()
                                         .Where(counter => counter.StandardDetail != null ? true : LogActionTo($"Счетчик (UID={counter.Uid}) исключен, так как отсутсвует значение в св-ве \"{"Tipovoj_AiKI"}\""))
                                         .Select(counter => new Deliver2Counter
                                         {
                                             CounterClass = counterClasses[counter.CounterClass],
                                             Name = counter.Name,
                                             StandardDetail = standardDetails[counter.StandardDetail.Uid],
                                             Uid = counter.Uid,
                                             CountGuarantee = counter.CountGuarantee,
                                             CountPpr = counter.CountPpr,
                                             CountSne = counter.CountSne,
                                             Inheritance = counter.Inheritance
                                         }).ToDictionary(counter => counter.Uid);
            cache.Counters = counters;
            // Counters and details take their standard object wrappers from the same
            // standardDetails dictionary, so grouping by the wrapper instance matches the key that
            // details carry.
            cache.CountersByStandardDetail = counters.Values
                                                     .GroupBy(c => c.StandardDetail)
                                                     .Where(group => group.Key != null)
                                                     .ToDictionary(group => (IStandardDetail)group.Key,
                                                                   group => group.ToArray());
            #endregion

            // Стандартные справки
            var standardCertificateFieldOptions = new RetrieveOptions<PoleTipovojSpravki>(_dataStructService.GetModel())
            {
                LoadAllProperties = true,
                LoadReferencePropertyEntityTypes = true
            };
            // Kept as loaded entities, without wrapping.
            cache.StandardCertificateFields = _entityManager.GetEntities<PoleTipovojSpravki>(standardCertificateFieldOptions).ToArray();

            #region Детали
            var detailOptions = new RetrieveOptions<BaseRealToirObject>(_dataStructService.GetModel())
            {
                LoadAllChildTypes = true,
                LoadAllProperties = true,
                LoadReferencePropertyEntityTypes = true
            };

            // Objects without a standard object are logged and dropped. Every later lookup in
            // details therefore fails for them, and the filters below rely on this.
            var details = _entityManager.GetEntities<BaseRealToirObject>(detailOptions)
                                        .Cast<IDetail>()
                                        .Where(detail => detail.StandardDetail != null ? true : LogActionTo($"Базовый объект ТОиР (UID={detail.Uid}) исключен, так как отсутсвует значение в св-ве \"{"Tipovoj_objekt_remonta"}\""))
                                        .Select(detail => new Deliver2Detail
                                                          {
                                                              Name = detail.Name,
                                                              StandardDetail = standardDetails[detail.StandardDetail.Uid],
                                                              Uid = detail.Uid,
                                                              GuaranteeStartDate = detail.GuaranteeStartDate,
                                                              LastRepairDate = detail.LastRepairDate,
                                                              ProductionDate = detail.ProductionDate,
                                                              RepairNumber = detail.RepairNumber,
                                                              ServiceStartDate = detail.ServiceStartDate
                                                          })
                                        .ToDictionary(e => e.Uid);
            cache.Details = details;
            #endregion

            #region Ресурсы
            var resourcesOptions = new RetrieveOptions<Resurs>(_dataStructService.GetModel())
            {
                LoadAllProperties = true,
                LoadReferencePropertyEntityTypes = true
            };

            // A resource is kept when it has a standard object or a real object. A resource whose
            // real object was dropped from details is removed by the second Where without a log
            // entry.
            var resources = _entityManager.GetEntities<Resurs>(resourcesOptions)
                                          .Cast<IResource>()
                                          .Where(resource => resource.StandardDetail != null || resource.Detail != null ? true : LogActionTo($"Ресурс (UID={resource.Uid}) исключен, так как одновременно отсутсвуют значения в св-вах \"{"Tipovoj_AiKI"}\" и \"{"Realjnij_AiKI"}\""))
                                          .Where(resource => resource.Detail == null || details.ContainsKey(resource.Detail.Uid))
                                          .Select(resource => new Deliver2Resource
                                                              {
                                                                  StandardDetail = resource.StandardDetail != null ? standardDetails[resource.StandardDetail.Uid] : null,
                                                                  Detail = resource.Detail != null ? details[resource.Detail.Uid] : null,
                                                                  Uid = resource.Uid,
                                                                  CounterClass = counterClasses[resource.CounterClass],
                                                                  DateFrom = resource.DateFrom,
                                                                  DateTo = resource.DateTo,
                                                                  Value = resource.Value,
                                                                  Action = resource.Action,
                                                                  ResourceKind = resource.ResourceKind
                                                             }).ToArray();

            // Resources are grouped by the Guid of the real object and sorted by ascending
            // DateFrom, which GetResourcesAtDate depends on. A resource that has only a standard
            // object goes only into StandardResources. A resource that has both goes into both
            // dictionaries.
            cache.Resources = resources
                              .GroupBy(p => p.Detail)// GroupBy Detail даст IGrouping<IDetail, Deliver2Resource>
                              .Where(group => group.Key != null)
                              .ToDictionary(group => Dalritor.Core.Common.UniqueIdentifierHelper.GetGuid(group.Key.Uid), 
                                            group => group.OrderBy(resurs => resurs.DateFrom).ToArray());

            // Resources are grouped the same way by the Guid of the standard object, also sorted
            // by ascending DateFrom.
            cache.StandardResources = resources
                .GroupBy(p => p.StandardDetail) //GroupBy StandardDetail даст IGrouping<IStandardDetail, Deliver2Resource>
                .Where(group => group.Key != null)
                .ToDictionary(group => Dalritor.Core.Common.UniqueIdentifierHelper.GetGuid(group.Key.Uid), 
                              group => group.OrderBy(resurs => resurs.DateFrom).ToArray());
            #endregion

            #region История перемещения
            // Ascending movement date is required, because histories are applied in order and
            // split at a date cut-off in GetFullCache and UpdateCacheFromDate.
            var historyOptions = new RetrieveOptions<MovementHistory>(_dataStructService.GetModel())
            {
                LoadAllProperties = true,
                LoadReferencePropertyEntityTypes = true,
 
                OrderBy = new[] { new OrderByProperty(model.GetEntityType("Istoriya_peremescheniya_AiKI").GetProperty("Data_peremescheniya"), SortDirection.Ascending) }
            };
            // A history without a moved object is logged and dropped. A history whose moved object
            // or new parent is not in details is dropped without a log entry.
            cache.MovementHistories = _entityManager.GetEntities<MovementHistory>(historyOptions)
                                                    .Where(history => history.ActionTarget != null ? true : LogActionTo($"История перемещения (UID={history.UID}) исключена, так как отсутсвует значение в св-ве \"{"Objekt_peremescheniya"}\""))
                                                    .Where(history => details.ContainsKey(history.ActionTarget.Uid)
                                                                      && (history.Mesto_ustanovki == null || details.ContainsKey(history.Mesto_ustanovki.Uid)))
                                                    .Select(history =>
                                                    {
                                                        var result = new Deliver2MovementHistory();

                                                        // A missing movement date becomes the minimum
                                                        // platform date, so the record counts as applied
                                                        // before any structure date.
                                                        result.MovementDate = history.Data_peremescheniya ?? DateTimeHelper.MinimumDateTimeInDalritor;

                                                        // Without an installation place, NewParent stays
                                                        // null and the detail becomes a structure root when
                                                        // this history is applied.
                                                        if (history.Mesto_ustanovki != null)
                                                        {
                                                            result.NewParent = details[history.Mesto_ustanovki.Uid];
                                                        }

                                                        // Moved objects and new parents excluded from
                                                        // Details for lacking a standard object were
                                                        // skipped above.
                                                        result.Detail = details[history.ActionTarget.Uid];

                                                        result.PlacementInStandardStructure = history.PlacementInStandardStructure;
                                                        return result;
                                                    })
                                                    .ToArray();
            #endregion

            #region Набор работ
            // The filter values come from MagicStrings constants and are compared by equality on
            // the work set's status and on its classification path.
            var processOptions = new RetrieveOptions<Nabor_rabot>(_dataStructService.GetModel())
            {
                LoadAllChildTypes = true,
                LoadReferencePropertyEntityTypes = true,
                Filter = EntityFilter.Expression.And
                (
                    // Только завершенные наборы работ.
                    EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("Staliya"),
                                                  EntityFilter.Expression.Constant(MagicStrings.ProcessFinished)),
                    //относится к ремонту: Классификация - ремонт
                    EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty(string.Join(".", "Tipovoj_nabor_rabot", "Vid", "Klass", "Klass")),
                                                  EntityFilter.Expression.Constant(MagicStrings.ProcessTypeRepair))
                )
            };
            // LoadAllProperties is not set on these options, so the properties needed by the
            // projection below are requested one by one.
            processOptions.AddPropertyToLoad("Objekt_remonta", null, true);
            processOptions.AddPropertyToLoad("Okonchanie_aktualjnoe", null, true);

            //все наборы работ, относящиеся к ремонтам и закрытым (завершенным)
            cache.Processes = _entityManager.GetEntities<Nabor_rabot>(processOptions)
                                            .Cast<IProcess>()
                                            .Where(process => process.Detail != null ? true : LogActionTo($"Набор работ (UID={process.Uid}) исключен, так как отсутсвует значение в св-ве \"{"Objekt_remonta"}\""))
                                            .Where(process => details.ContainsKey(process.Detail.Uid))
                                            .Select(process => new Deliver2Process
                                                               {
                                                                   Detail = details[process.Detail.Uid],
                                                                   Uid = process.Uid,
                                                                   EffectiveFinishDate = process.EffectiveFinishDate
                                                               })
                                            .GroupBy(p => p.Detail)
                                            .Where(group => group.Key != null)
                                            .ToDictionary(group => group.Key,
                                                          group => group.OrderBy(process => process.EffectiveFinishDate).ToArray());
            #endregion

            // Шаблоны справок
            var standardCeritificateOptions = new RetrieveOptions<SpravkaTipovaya>(_dataStructService.GetModel())
            {
                LoadAllProperties = true,
                LoadReferencePropertyEntityTypes = true
            };
            cache.StandardCertificates = _entityManager.GetEntities<SpravkaTipovaya>(standardCeritificateOptions).ToArray();

            // Единицы измерений
            var unitOptions = new RetrieveOptions<EdinicaIzmereniyaResursov>(_dataStructService.GetModel())
            {
                LoadAllProperties = true,
                LoadReferencePropertyEntityTypes = true
            };
            // The same entity type as at the start of this method is loaded again, here into
            // Units.
            cache.Units = _entityManager.GetEntities<EdinicaIzmereniyaResursov>(unitOptions).ToArray();

            #region Начальные наработки
            // Manual values are sorted by ascending date, so SplitWhile can separate those up to
            // the totals date from those still pending.
            var workTimesOptions = new RetrieveOptions<DannieRuchnie>(_dataStructService.GetModel())
            {
                LoadAllProperties = true,
                LoadReferencePropertyEntityTypes = true,
                OrderBy = new[]
                {
                    new OrderByProperty(model.GetEntityType("Dannie_ruchnie").GetProperty("Data", true), SortDirection.Ascending)
                }
            };
            // Values whose detail or counter was dropped from the stationary cache are skipped
            // here. This keeps the indexers in CounterTotalValueToWrapper from failing.
            cache.InitialWorkTimes = 
                _entityManager.GetEntities<DannieRuchnie>(workTimesOptions)
                              .Where(val => cache.Details.ContainsKey(val.Detail.Uid) && cache.Counters.ContainsKey(val.Counter.Uid))
                              .Select(val => CounterTotalValueToWrapper(val, cache))
                              .ToArray();
            #endregion

            // Forces a blocking collection of all generations before returning, which adds time to
            // every stationary load.
            GC.Collect(GC.MaxGeneration);
            return cache;
        }

        /// <summary> Оболочка Deliver2CounterTotalValue </summary>
        private Deliver2CounterTotalValue CounterTotalValueToWrapper(ICounterTotalValue totalValue, StationaryCache cache)
        {
            var wrapper = new Deliver2CounterTotalValue();
            wrapper.DateTime = totalValue.DateTime;
            // The caller skips values whose detail or counter is not in the stationary cache, as
            // the SQL path does.
            wrapper.Detail = cache.Details[totalValue.Detail.Uid];
            // Manual and calculated values carry no record Uid, unlike rows read by
            // GetHistoricalData.
            wrapper.Uid = null;
            wrapper.Counter = cache.Counters[totalValue.Counter.Uid];
            wrapper.TotalGuarantee = totalValue.TotalGuarantee;
            wrapper.TotalPpr = totalValue.TotalPpr;
            wrapper.TotalSne = totalValue.TotalSne;
            return wrapper;
        }

        /// <summary> Получает данные за предыдущий расчет, используя общий шаблон запроса, в зависимости от даты. </summary>
        private IEnumerable<Deliver2CounterTotalValue> GetHistoricalData(StationaryCache stationaryCache, DateTime? date)
        {
            // With no date, string.Format substitutes an empty string for the null argument, so
            // the query picks the latest record of each object/counter pair over all time. With a
            // date, the filter is strictly earlier: for records on 1 Mar and 5 Mar and a date of 5
            // Mar, the 1 Mar record is returned.
            var query = string.Format(QUERY_HISTORICAL_DATA, date != null ? QUERY_HISTORICAL_DATA_FILTER : null);
            var parameters = date != null ? new[] { new KeyValuePair<string, object>("@date",  date.Value) } as IEnumerable<KeyValuePair<string, object>> : null;
            // When there is no date, an empty parameter list is passed instead of null.
            var table = _sqlAdapter.ExecuteQueryToDatatable(query, parameters?.Select(p => new SqlStoredProcedureParameter(p.Key, new SqlConstant(p.Value))) ?? new List<SqlStoredProcedureParameter>());
            var result = new List<Deliver2CounterTotalValue>();
               
            foreach (DataRow row in table.Rows)
            {
                var totalValue = new Deliver2CounterTotalValue();
                

                // A row is skipped when it lacks a UID or a date, or when its counter or object is
                // not in the stationary cache. No warning is recorded for it.
                var sqlUid = DbHelper.GetGuidFromSql(row["UID"]);
                if (!sqlUid.HasValue) 
                    continue;
                totalValue.Uid = new UniqueIdentifierGuid(sqlUid.Value);

                var sqlDate = DbHelper.GetDateFromSql(row["Data"]);
                if (!sqlDate.HasValue) 
                    continue;
                totalValue.DateTime = sqlDate.Value;

                var sqlCounterUid = DbHelper.GetGuidFromSql(row["Schetchik"]);
                Deliver2Counter counter;
                if (!sqlCounterUid.HasValue
                    || !stationaryCache.Counters.TryGetValue(new UniqueIdentifierGuid(sqlCounterUid.Value), out counter))
                    continue;
                totalValue.Counter = counter;

                var sqlDetailUid = DbHelper.GetGuidFromSql(row["Realjnij_AiKI"]);
                Deliver2Detail detail;
                if (!sqlDetailUid.HasValue
                    || !stationaryCache.Details.TryGetValue(new UniqueIdentifierGuid(sqlDetailUid.Value), out detail))
                    continue;
                totalValue.Detail = detail;

                // All three totals are passed through the ValueType of the row's counter class
                // before they are stored.
                var valueType = totalValue.Counter.CounterClass.ValueType;
                totalValue.TotalSne = valueType.MaybeConvert(DbHelper.GetDecimalFromSql(row["Narabotka_SNE"]));
                totalValue.TotalPpr = valueType.MaybeConvert(DbHelper.GetDecimalFromSql(row["Narabotka_PPR"]));
                totalValue.TotalGuarantee = valueType.MaybeConvert(DbHelper.GetDecimalFromSql(row["Narabotka_Garantiya"]));
                result.Add(totalValue);
            }

            return result;
        }

        /// <summary>
        /// The only snapshot state shared between public calls. It is null until the first
        /// GetCacheForDate, and the "WithActual" methods never read or replace it.
        /// </summary>
        private TimeDependentCache _structureAtDateCache;

        /// <summary> Generates a snapshot of the cache at the specified date. Date for structure validity is optional. </summary>
        private TimeDependentCache GetFullCache(StationaryCache stationaryCache, DateTime? structureDate, DateTime totalValuesDate, DateTime resourcesAndProcessesDate)
        {
            if (stationaryCache == null)
            {
                throw new ArgumentNullException(nameof(stationaryCache));
            }

            var model = _dataStructService.GetModel();
            // The real objects loaded here only seed the placement dictionary. Their wrappers are
            // taken from the stationary cache.
            var currentDetailOptions = new RetrieveOptions<BaseRealToirObject>(_dataStructService.GetModel())
            {
                LoadAllChildTypes = true,
                LoadAllProperties = true
            };
            currentDetailOptions.AddPropertyToLoad("Tipovoj_objekt_remonta", null, true)
                                .AddCatalogToLoad(model.GetEntityType("Schetchik"))
                                .Filter = EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("Tipovoj_AiKI"),
                                              new ArrayContainerPropertyExpression("Tipovoj_objekt_remonta", 1));

            var detailResults = _entityManager.GetEntitiesEx<BaseRealToirObject>(currentDetailOptions);
            #region  Структура на дату
            // The snapshot keeps a reference to the stationary cache, which later forward updates
            // and SaveHistoricalValues use.
            var cache = new TimeDependentCache(stationaryCache, structureDate, totalValuesDate, resourcesAndProcessesDate);
            
            Slice<Deliver2MovementHistory> currentHistories, nextHistories;
            // With a structure date, histories up to and including that date are applied and the
            // later ones stay pending. For histories on 1 Jan, 1 Feb and 1 Mar and a date of 15
            // Feb, two are applied and 1 Mar is pending. With no date, all of them are applied.
            if (structureDate != null)
            {
                new Slice<Deliver2MovementHistory>(stationaryCache.MovementHistories)
                    .SplitWhile(history => history.MovementDate <= structureDate, out currentHistories, out nextHistories);
            }
            else
            {
                currentHistories = new Slice<Deliver2MovementHistory>(stationaryCache.MovementHistories);
                nextHistories = new Slice<Deliver2MovementHistory>(new Deliver2MovementHistory[]{});
            }
            cache.NextHistories = nextHistories;
            // Each object that has a standard object starts as its own placement without a parent,
            // keyed by Guid. The stationary indexer requires the object to be in the stationary
            // cache. The histories then link these placements into trees.
            cache.DetailPlacements = UpdateDetailPlacements(detailResults
                                                        .Entities
                                                        .Where(e => ((BaseRealToirObject)e.Entity).StandardToirObject != null)
                                                        .ToDictionary(ent => ent.Entity.UID.GetGuid(),
                                                                      ent => new DetailPlacement { Detail = stationaryCache.Details[ent.Entity.UID] }),
                                                        currentHistories);
            #endregion

            #region Наработки
            Slice<Deliver2CounterTotalValue> currentTotalValues, nextTotalValues;
            // Manual values dated on or before totalValuesDate are applied. Later ones are kept in
            // NextTotalValues for forward updates.
            new Slice<Deliver2CounterTotalValue>(stationaryCache.InitialWorkTimes).SplitWhile(totalValue => totalValue.DateTime <= totalValuesDate, out currentTotalValues, out nextTotalValues);
            cache.NextTotalValues = nextTotalValues;
            // Last historical value (query depends on the date)
            var historicalData = GetHistoricalData(stationaryCache, totalValuesDate);
            // The merge starts from an empty dictionary, so the totals come only from these two
            // sources.
            cache.CounterTotalValues = UpdateCounterTotalValues(
                new Dictionary<Guid, List<ICounterTotalValue>>(),
                currentTotalValues,
                historicalData);
            #endregion

            // Resources are taken for their own date, which may differ from the structure and
            // totals dates.
            cache.Resources = GetResourcesAtDate(stationaryCache.Resources, resourcesAndProcessesDate);
            cache.StandardResources = GetResourcesAtDate(stationaryCache.StandardResources, resourcesAndProcessesDate);

            return cache;
        }

        /// <summary>
        /// Builds a new dictionary with an entry, possibly empty, for every key. A resource is
        /// valid when DateFrom &lt;= date and DateTo is either absent or later than date, so DateTo
        /// is exclusive.
        /// </summary>
        private Dictionary<Guid, Deliver2Resource[]> GetResourcesAtDate(Dictionary<Guid, Deliver2Resource[]> resources, DateTime date)
        {
            var result = new Dictionary<Guid, Deliver2Resource[]>();

            foreach (var entity in resources)
            {
                // Ресурсы упорядочены по дате начала. Отбираются ресурсы, действующие на дату; обход в обратном порядке
                // оставляет для каждого класса счетчика ресурс с наиболее поздней датой начала.
                var resourcesByCounterClass = new HashSet<Deliver2Resource>(_resourceComparer);
                foreach (var resource in entity.Value.Where(res => res.DateFrom <= date && (!res.DateTo.HasValue || res.DateTo.Value > date)).Reverse())
                {
                    // For example, with same-class resources from 1 Jan and from 1 Jun, both
                    // open-ended, on 1 Jul the reversed order visits 1 Jun first. The comparer
                    // then rejects the 1 Jan resource as a duplicate.
                    resourcesByCounterClass.Add(resource);
                }
                result[entity.Key] = resourcesByCounterClass.ToArray();
            }

            return result;
        }

        /// <summary> Обновляет существующий кэш на дату. Если обновлять некуда (кэш пуст), то вызывает загрузку всего кэша и возвращает его </summary>
        /// <param name="prevCache"> Если null, то кэш будет загружен полностью на требуемую дату </param>
        private TimeDependentCache UpdateCacheFromDate(TimeDependentCache prevCache, DateTime? structureDate, DateTime totalValuesDate, DateTime resourcesAndProcessesDate)
        {
            // With no snapshot, the stationary data is loaded from scratch as well.
            if (prevCache == null)
            {
                //Кэша пока нет.
                return GetFullCache(GetStationaryCache(), structureDate, totalValuesDate, resourcesAndProcessesDate);
            }
            else if (structureDate == prevCache.StructureDate && totalValuesDate == prevCache.TotalValuesDate)
            {
                //Кэш совпадает по датам.
                return prevCache;
            }
            else if ((structureDate < prevCache.StructureDate)
                    || (structureDate != null && prevCache.StructureDate == null)
                    || (totalValuesDate < prevCache.TotalValuesDate))
            {
                //Кэш перемотан, так что для указанной даты нужен отдельный кэш.
                return GetFullCache(prevCache.StationaryCache, structureDate, totalValuesDate, resourcesAndProcessesDate);
            }

            //обновим кэш прошлым кэшом
            var newCache = new TimeDependentCache(prevCache.StationaryCache, structureDate, totalValuesDate, resourcesAndProcessesDate);
            
            // UpdateDetailPlacements mutates and returns the dictionary it is given. The previous
            // snapshot's placements are therefore changed in place and shared with the new
            // snapshot.
            if (structureDate != null)
            {
                Slice<Deliver2MovementHistory> currentHistories, nextHistories;
                prevCache.NextHistories
                            .SplitWhile(history => history.MovementDate <= structureDate.Value, out currentHistories, out nextHistories);
                newCache.NextHistories = nextHistories;
                newCache.DetailPlacements = UpdateDetailPlacements(prevCache.DetailPlacements, currentHistories);
            }
            else
            {
                // With no structure date, all pending histories are applied and none remain.
                newCache.NextHistories = Slice<Deliver2MovementHistory>.Empty();
                newCache.DetailPlacements = UpdateDetailPlacements(prevCache.DetailPlacements, prevCache.NextHistories);
            }
            
            Slice<Deliver2CounterTotalValue> currentTotalValues, nextTotalValues;
            // The cut-off includes totalValuesDate, as in GetFullCache.
            prevCache.NextTotalValues.SplitWhile(totalValue => totalValue.DateTime <= totalValuesDate, out currentTotalValues, out nextTotalValues);
            newCache.NextTotalValues = nextTotalValues;
            // The previous totals dictionary is updated in place. Values saved through
            // SaveHistoricalValues since the last snapshot are merged here with the newly due
            // manual values.
            newCache.CounterTotalValues = UpdateCounterTotalValues(
                prevCache.CounterTotalValues,
                currentTotalValues,
                prevCache.HistoricalTotalValues);
            
            // Resources are always recomputed from the stationary cache, because validity is not
            // monotonic in date.
            newCache.Resources = GetResourcesAtDate(prevCache.StationaryCache.Resources, resourcesAndProcessesDate);
            newCache.StandardResources = GetResourcesAtDate(prevCache.StationaryCache.StandardResources, resourcesAndProcessesDate);

            return newCache;
        }

        /// <summary>
        /// Applies histories in order to the given dictionary and returns it. A parent or detail
        /// without an entry gets a new root placement.
        /// </summary>
        private Dictionary<Guid, DetailPlacement> UpdateDetailPlacements(Dictionary<Guid, DetailPlacement> detailPlacements, IEnumerable<Deliver2MovementHistory> histories)
        {
            var placements = detailPlacements;
            foreach (var history in histories)
            {
                //по истории ищу узел, который хранит ссылку на деталь и ссылку на родительский узел, чьи данные так же хранятся в словаре
                //по ключу детали.
                DetailPlacement parentPlacement = null;
                if (history.NewParent != null)
                {
                    // For example, moving detail A from parent P to parent Q sets A.Parent to Q,
                    // removes A from P's children and adds it to Q's children.
                    var key = history.NewParent.Guid; 
                    if (!placements.TryGetValue(key, out parentPlacement))
                    {
                        parentPlacement = new DetailPlacement { Detail = history.NewParent };
                        placements[key] = parentPlacement;
                    }
                }

                DetailPlacement placement;
                if (!placements.TryGetValue(history.Detail.Guid, out placement))
                {
                    placement = new DetailPlacement { Detail = history.Detail };
                    placements[history.Detail.Guid] = placement;
                }

                var oldParent = placement.Parent;
                placement.StandardPlacement = history.PlacementInStandardStructure;
                placement.Parent = parentPlacement;
                placement.InstallDate = history.MovementDate;
                (oldParent as DetailPlacement)?.Children.Remove(placement);
                parentPlacement?.Children.Add(placement);
            }
            
            return detailPlacements;
        }

        //Объединяет наработки, упорядоченные по дате, оставляя для каждой детали последнее значение по каждому классу счетчика
        private Dictionary<Guid, List<ICounterTotalValue>> UpdateCounterTotalValues(Dictionary<Guid, List<ICounterTotalValue>> counterTotalValues, params IEnumerable<Deliver2CounterTotalValue>[] workTimesArray)
        {
            //все значения загружены, но отсортированы по ДАТЕ
            var groupedData = new MergeSorter<Deliver2CounterTotalValue>(workTimesArray, _totalValueDateComparer).GetResult();
            // MergeSorter merges the date-sorted sources into one date order. Each value then
            // replaces the entry with the same counter class on its detail, so the latest value
            // wins. For example, a manual value of 100 on 10 Jan followed by a historical value of
            // 150 on 20 Jan leaves 150.
            foreach (var workTime in groupedData)
            {
                // The caller's dictionary is filled in place, and a list is created for each
                // detail seen for the first time.
                var entity = counterTotalValues.MaybeGet(workTime.Detail.Guid);
                if (entity == null)
                {
                    entity = new List<ICounterTotalValue>();
                    counterTotalValues[workTime.Detail.Guid] = entity;
                }

                // Matching is by counter class rather than counter, so two counters of the same
                // class on one detail keep a single entry.
                var previousTotalValue = entity.FirstOrDefault(wt => workTime.Counter.CounterClass.Equals(wt.Counter.CounterClass));
                if (previousTotalValue != null)
                {
                    entity.Remove(previousTotalValue);
                }

                entity.Add(workTime);
            }
            return counterTotalValues;
        }
                
        /// <summary>
        /// Uses the shared snapshot with all three dates equal. The indexer throws when the detail
        /// has no placement, for example when it was dropped for a missing standard object.
        /// </summary>
        public Tuple<IDeliverCertificateData, IDetailPlacement> GetStructureAtDate(IDetail detail, DateTime date)
        {
            var cache = GetCacheForDate(date, date, date);

            var result = new Tuple<IDeliverCertificateData, IDetailPlacement>(
                new DeliverCertificateData2(cache, date, date, date),
                cache.DetailPlacements[detail.Uid.GetGuid()]);

            return result;
        }

        public Tuple<IDeliverCertificateData, IEnumerable<IDetailPlacement>> GetAllStructuresActual(DateTime dateTimeHint)
        {
            // A null structure date applies all movement histories, so the structure reflects the
            // latest known placement.
            var cache = GetCacheForDate(null, dateTimeHint, dateTimeHint);

            var result = new Tuple<IDeliverCertificateData, IEnumerable<IDetailPlacement>>(
                new DeliverCertificateData2(cache, null, dateTimeHint, dateTimeHint),
                cache.DetailPlacements
                     .Values
                     .Where(placement => placement.Parent == null));//вернул корни структур, ключ - guid Detail
            return result;
        }

        public Tuple<IDeliverCertificateData, IDetailPlacement> GetStructureAtDateWithActualResourcesAndTotals(IDetail detail, DateTime structureDate, DateTime totalValuesDate)
        {
            // Reloads the stationary data and builds a separate snapshot without storing it.
            // Values saved through SaveHistoricalValues therefore never reach it, and resources
            // use totalValuesDate.
            var cache = GetFullCache(GetStationaryCache(), structureDate, totalValuesDate, totalValuesDate);

            var result = new Tuple<IDeliverCertificateData, IDetailPlacement>(
                new DeliverCertificateData2(cache, structureDate, totalValuesDate, totalValuesDate),
                //для заданного detail возвращается его размещение - оболочка detail в структуре
                cache.DetailPlacements.MaybeGet(detail.Uid.GetGuid()));

            return result;
        }

        public Tuple<IDeliverCertificateData, IDetailPlacement> GetStructureAtDateWithActualResources(IDetail detail, DateTime structureAndTotalValuesDate, DateTime resourceAndProcessDate)
        {
            // Also uncached: structure and totals share one date, while resources use their own
            // date.
            var cache = GetFullCache(GetStationaryCache(), structureAndTotalValuesDate, structureAndTotalValuesDate, resourceAndProcessDate);

            var result = new Tuple<IDeliverCertificateData, IDetailPlacement>(
                new DeliverCertificateData2(cache, structureAndTotalValuesDate, structureAndTotalValuesDate, resourceAndProcessDate),
                cache.DetailPlacements.MaybeGet(detail.Uid.GetGuid()));
            return result;
        }

        /// <summary>
        /// Returns the live list, so it reflects later loads and ClearWarnings.
        /// </summary>
        public IEnumerable<string> Warnings => _warnings;

        public void ClearWarnings() => _warnings.Clear();

        public void SaveHistoricalValues(IEnumerable<ICalculatedCounterTotalValue> historicalValues)
        {
            //если кэш существует, записать рассчитанные значения в кэш
            _structureAtDateCache?.HistoricalTotalValues.AddRange(historicalValues.Select(val => CounterTotalValueToWrapper(val, _structureAtDateCache.StationaryCache)));
                
        }

        /// <summary> Пишет сообщение об исключенной сущности в журнал и в список предупреждений. </summary>
        private bool LogActionTo(string log)
        {
            // Returning false lets this call stand as the rejecting branch of the Where
            // predicates, writing the message both to the model log and to the warnings.
            _logService.AddLogAction(LogAction.ToirCustomMethod, log);
            _warnings.Add(log);
            return false;
        }
    }
}
