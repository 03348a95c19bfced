/*
 * Builds the rows of a resources accounting card for one real object by reading three kinds of
 * stored entries: historical certificate data, manual data and actual data. Each row holds one
 * date and one source tag. GetCounters supplies the object's counters, and cells in every row
 * follow that counter order, skipping any counter with no entry. The period overload turns a
 * period type into nullable dates and hands off to the date overload. GetDataSourceString turns a
 * row's source into a display label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models.ResourcesAccountingCard;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Toir.Interfaces.Helpers;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core;

namespace Dalritor.Toir.Entities.Controllers.ResourcesAccountingCard
{
    /// <summary>
    /// The class keeps no state except the two injected services, so its methods can be called in
    /// any order.
    /// </summary>
    public class ResourcesAccountingCardController : IResourcesAccountingCardController
    {
        /// <summary>
        /// Runs every query built here through GetEntities.
        /// </summary>
        private readonly IEntityManager _entityManager;

        /// <summary>
        /// Supplies the model used to look up entity types and to build each RetrieveOptions
        /// instance.
        /// </summary>
        private readonly IDataStructService _dataStructService;

        public ResourcesAccountingCardController(IEntityManager entityManager, IDataStructService dataStructService)
        {
            _entityManager = entityManager;
            _dataStructService = dataStructService;
        }

        /// <summary>
        /// Данные ручного ввода из справки о наработке
        /// </summary>
        public EntityType HystoricalDataType
        {
            get
            {
                // The entity type is fetched from the model on every read and is not cached.
                return _dataStructService.GetModel().GetEntityType("Dannie_istoricheskie");
            }
        }

        public List<ResourcesAccountingCardRowModel> GetResourcesAccountingCardData(BaseRealToirObject realToirObject,
                                    TimePeriodTypeEnum timePeriodTypes = TimePeriodTypeEnum.All)
        {
            DateTime? startDate;
            DateTime? endDate;
            // The period type is turned into start and end dates; with the All default both are
            // expected to stay null, so all dates are returned.
            TimePeriodTypes.GetPeriodDates(timePeriodTypes, out startDate, out endDate);

            // Hands off to the date overload, so both overloads return the same rows for the same
            // resolved dates.
            return GetResourcesAccountingCardData(realToirObject, startDate, endDate);
        }

        /// <summary>
        /// Both bounds are inclusive, and a null bound leaves that side of the range open; the same
        /// bounds are applied to all three sources.
        /// </summary>
        public List<ResourcesAccountingCardRowModel> GetResourcesAccountingCardData(BaseRealToirObject realToirObject,
                                    DateTime? startDate = null, DateTime? endDate = null)
        {
            var model = _dataStructService.GetModel();

            // A null object returns an empty list before any query is run.
            if (realToirObject == null)
            {
                return new List<ResourcesAccountingCardRowModel>();
            }

            var eType = model.GetEntityType("Dannie_istoricheskie");
            // Historical entries are limited to this object, and entries whose counter reference
            // has Kalendarnij set to true are excluded.
            var filter = Expression.Equal(Expression.EntityProperty("Realjnij_AiKI"), Expression.Constant(realToirObject));
            filter &= Expression.NotEqual(Expression.EntityProperty("Schetchik.Spravochnik_schetchikov.Kalendarnij"), true);
           
            Expression filterDates = startDate.HasValue
                ? Expression.MoreOrEqual(Expression.EntityProperty("Data"), startDate.Value)
                : Expression.Empty;

            Expression filterDatesTo = endDate.HasValue
                ? Expression.LessOrEqual(Expression.EntityProperty("Data"), Expression.Constant(endDate))
                : Expression.Empty;

            // A missing bound is combined as Expression.Empty, so the ternaries above decide how
            // many date conditions are added.
            filter &= filterDates & filterDatesTo;

            // Sorting by Data matters because GroupBy keeps groups in the order their keys first
            // appear, so certificate rows come out in ascending date order.
            var datasOptions = new RetrieveOptions<DannieIstoricheskie>(_dataStructService.GetModel())
            {
                Filter = filter,
                OrderBy = new[]
                {
                    new OrderByProperty(eType.GetProperty("Data", true))
                }
            };

            // Only the properties read into cells below are loaded, plus Data for grouping and
            // Schetchik for matching.
            datasOptions.AddPropertyToLoad("Data");
            datasOptions.AddPropertyToLoad("Narabotka_PPR");
            datasOptions.AddPropertyToLoad("Narabotka_SNE");
            datasOptions.AddPropertyToLoad("Ostatok_PPR");
            datasOptions.AddPropertyToLoad("Ostatok_SNE");
            datasOptions.AddPropertyToLoad("Narabotka");
            datasOptions.AddPropertyToLoad("Schetchik");
            var datas = _entityManager.GetEntities(datasOptions);

            // This counter list sets the cell order of every row and decides which entries can
            // produce a cell at all.
            var counters = GetCounters(realToirObject);

            // Historical entries are grouped by their exact Data value, while the manual entries
            // below are grouped by calendar day.
            var dates = datas.GroupBy(hd => hd.Data);

            var rows = new List<ResourcesAccountingCardRowModel>();

            foreach (var date in dates)
            {
                if (date.Any())
                {
                    // формирование одной строки из таблицы справки о наработке
                    var row = new ResourcesAccountingCardRowModel()
                    {
                        Date = date.Key.Value,
                        DataSource = ResourcesAccountingCardRowDataSourceEnum.FromCertificate,
                        Values = new List<ResourcesAccountingCardCellModel>()
                    };

                    foreach (var counter in counters)
                    {
                        // If several entries share a date and a counter, only the first one is
                        // used. A counter with no entry gets no cell, so rows can differ in cell
                        // count.
                        var hystoricalDatasRow = date.FirstOrDefault(di => object.Equals(di.Schetchik, counter));

                        if (hystoricalDatasRow != null)
                        {
                            // The raw Narabotka value is converted with the counter passed in
                            // before it is stored as the increment.
                            var inc = ValueHelper.GetValue(hystoricalDatasRow.Narabotka, counter);

                            // The PPR remainder goes into RemainderMrr and the SNE remainder into
                            // RemainderNr.
                            row.Values.Add(new ResourcesAccountingCardCellModel()
                            {
                                Counter = counter,
                                Increment = inc,
                                TotalPpr = hystoricalDatasRow.TotalPpr,
                                TotalSne = hystoricalDatasRow.TotalSne,
                                RemainderMrr = hystoricalDatasRow.RemainderPpr,
                                RemainderNr = hystoricalDatasRow.RemainderSne,
                            });
                        }
                    }

                    rows.Add(row);
                }
            }

            // Формирование данных РУЧНОГО ввода
            Expression manualFilterDates = startDate.HasValue
                ? Expression.MoreOrEqual(Expression.EntityProperty("Data"), startDate.Value)
                : Expression.Empty;

            Expression manualFilterDatesTo = endDate.HasValue
                ? Expression.LessOrEqual(Expression.EntityProperty("Data"), Expression.Constant(endDate))
                : Expression.Empty;

            // Unlike the historical filter, this one does not exclude calendar counters. Their
            // entries still produce no cells, because cells are only built for the counters
            // returned by GetCounters.
            var manualFilter = Expression.Equal(Expression.EntityProperty("Realjnij_AiKI"), realToirObject) & manualFilterDates & manualFilterDatesTo;

            // No OrderBy is set, so manual rows follow the order in which their days first appear
            // in the query result.
            var manualDatasOptions = new RetrieveOptions<DannieRuchnie>(_dataStructService.GetModel())
            {
                Filter = manualFilter,
            };

            manualDatasOptions.AddPropertyToLoad("Data");
            manualDatasOptions.AddPropertyToLoad("Schetchik");
            manualDatasOptions.AddPropertyToLoad("Narabotka_PPR");
            manualDatasOptions.AddPropertyToLoad("Narabotka_SNE");

            var manualDatas = _entityManager.GetEntities(manualDatasOptions);

            // Grouping by DateTime.Date merges times within a day. For example, entries at 09:00
            // and 17:00 on the same day fall into one row.
            var manualDates = manualDatas.GroupBy(d => d.DateTime.Date);

            foreach (var date in manualDates)
            {
                var row = new ResourcesAccountingCardRowModel()
                {
                    Date = date.Key,
                    DataSource = ResourcesAccountingCardRowDataSourceEnum.Initial,
                    Values = new List<ResourcesAccountingCardCellModel>()
                };

                foreach(var counter in counters)
                {
                    var manualDatasRow = date.FirstOrDefault(d => object.Equals(d.Counter, counter));

                    if(manualDatasRow != null)
                    {
                        // Manual cells carry only the totals; the increment and both remainders
                        // stay null.
                        row.Values.Add(new ResourcesAccountingCardCellModel()
                        {
                            Counter = counter,
                            Increment = null,
                            TotalPpr = manualDatasRow.TotalPpr,
                            TotalSne = manualDatasRow.TotalSne,
                            RemainderMrr = null,
                            RemainderNr = null,
                        });
                    }
                }
                // The row is added even if none of its entries matched a counter, which leaves an
                // empty Values list.
                rows.Add(row);
            }

            
            
            // Формирование актуальных данных
            Expression actualFilterDates = startDate.HasValue
                ? Expression.MoreOrEqual(Expression.EntityProperty("Data"), startDate.Value)
                : Expression.Empty;

            Expression actualFilterDatesTo = endDate.HasValue
                ? Expression.LessOrEqual(Expression.EntityProperty("Data"), Expression.Constant(endDate))
                : Expression.Empty;

            // Actual entries use the same object and date bounds, again without the
            // calendar-counter exclusion.
            var actualFilter = Expression.Equal(Expression.EntityProperty("Realjnij_AiKI"), realToirObject) & actualFilterDates & actualFilterDatesTo;
           
            var actualDatasOptions = new RetrieveOptions<DannieAktualjnie>(_dataStructService.GetModel())
            {
                Filter = actualFilter
            };

            actualDatasOptions.AddPropertyToLoad("Data");
            actualDatasOptions.AddPropertyToLoad("Schetchik");
            actualDatasOptions.AddPropertyToLoad("Narabotka_PPR");
            actualDatasOptions.AddPropertyToLoad("Narabotka_SNE");
            actualDatasOptions.AddPropertyToLoad("Ostatok_PPR");
            actualDatasOptions.AddPropertyToLoad("Ostatok_SNE");
            var actualDatas = _entityManager.GetEntities(actualDatasOptions);

            // At most one Actual row is produced, and it is dated by the first returned entry.
            // Rows are never re-sorted, so the list holds certificate rows, then manual rows, then
            // this row last.
            if (actualDatas.Count > 0)
            {
                var row = new ResourcesAccountingCardRowModel()
                {
                    Date = actualDatas.First().DateTime,
                    DataSource = ResourcesAccountingCardRowDataSourceEnum.Actual,
                    Values = new List<ResourcesAccountingCardCellModel>()
                };

                foreach (var counter in counters)
                {
                    // The search covers all actual entries regardless of their dates and takes the
                    // first one per counter.
                    var actualDatasRow = actualDatas.FirstOrDefault(hd => object.Equals(hd.Counter, counter));

                    if (actualDatasRow != null)
                    {
                        row.Values.Add(new ResourcesAccountingCardCellModel()
                        {
                            Counter = counter,
                            Increment = null,
                            TotalPpr = actualDatasRow.TotalPpr,
                            TotalSne = actualDatasRow.TotalSne,
                            RemainderMrr = actualDatasRow.RemainderPpr,
                            RemainderNr = actualDatasRow.RemainderSne
                        });
                    }
                }

                rows.Add(row);
            }

            return rows;
        }

        /// <summary>
        /// Загрузка всех счетчиков тех. учета для оборудования
        /// </summary>
        public List<Schetchik> GetCounters(BaseRealToirObject realToirObject)
        {
            // A null object gives an empty list, and that list then also empties every row built
            // from it.
            if (realToirObject == null)
            {
                return new List<Schetchik>();
            }

            // Counters are found through the object's standard object, not the real object itself,
            // and those flagged as Kalendarnij are left out. Nested reference paths are added
            // because LoadAllProperties alone is not relied on for them.
            var counter_rOptions = new RetrieveOptions<Schetchik>(_dataStructService.GetModel())
            {
                Filter = Expression.Equal(Expression.EntityProperty("Tipovoj_AiKI"),
                    realToirObject.StandardToirObject) & Expression.NotEqual(Expression.EntityProperty("Spravochnik_schetchikov.Kalendarnij"), true),
                LoadAllProperties = true,
            };
            counter_rOptions.AddPropertyToLoad("Spravochnik_schetchikov.Poryadok");
            counter_rOptions.AddPropertyToLoad("Spravochnik_schetchikov.Edinica_izmereniya.Tip_dannih");

            // No ordering is requested, so the counter order, and therefore the cell order, is
            // whatever GetEntities returns, even though Poryadok is loaded.
            var counters = _entityManager.GetEntities(counter_rOptions).ToList();

            return counters;
        }

        /// <summary>
        /// Получение строки типа источника данных
        /// </summary>
        public string GetDataSourceString(ResourcesAccountingCardRowDataSourceEnum dataSource)
        {
            // Any value not listed here falls through to the empty string returned below.
            switch (dataSource)
            {
                case ResourcesAccountingCardRowDataSourceEnum.FromCertificate: return "Из справки";
                case ResourcesAccountingCardRowDataSourceEnum.Actual: return "Актуальные";
                case ResourcesAccountingCardRowDataSourceEnum.Initial: return "Начальные";
            }

            return "";
        }
    }
}
