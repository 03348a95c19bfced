/*
 * Loads historical counter records for a set of details once, covering the window from the first
 * day of the month before onDate through onDate, and answers planning queries from memory. The
 * constructor runs two queries, one for history rows and one for counters of the details' standard
 * details. Each usable row is split into eleven per-detail, per-counter-class series, and every
 * series is then sorted by date. Most getters return the latest entry at or before a date.
 * GetDischargeValue sums increments over a range and only queries the entity manager again,
 * counting a miss, when the range leaves the loaded window; GetCounter picks a counter class by
 * priority.
 */
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Extensions;
using Dalritor.Toir.Algorithms.Financials;
using Dalritor.Toir.Algorithms.Plan;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Toir.Entities.Planning
{
    /// <summary>
    /// Holds all loaded data in memory after construction; nothing is reloaded later except the
    /// per-call fallback query in GetDischargeValue.
    /// </summary>
    public class ToirHistoricalDataManager : IHistoricalDataManager
    {
        private readonly IEntityManager _entityManager;
        private readonly IModel _model;
        /// <summary>
        /// Inclusive upper bound of the preloaded window, taken as given from onDate with no
        /// time-of-day truncation.
        /// </summary>
        private readonly DateTime _endDate;
        /// <summary>
        /// Inclusive lower bound of the preloaded window, always midnight on the first day of the
        /// month before _endDate.
        /// </summary>
        private readonly DateTime _beginDate;

        /// <summary>
        /// Incremented once per GetDischargeValue call whose range falls outside the preloaded
        /// window and so needs its own query; it has a public setter, so callers can reset it.
        /// </summary>
        public int Misses { get; set; }

        private Dictionary<IDetail, Dictionary<ICounterClass, List<ICalculatedCounterTotalValue>>> HistoricalData { get; }
        /// <summary>
        /// Shape shared by all eleven series below: detail, then counter class, then entries
        /// ordered by To ascending once the constructor finishes. The getters rely on that order.
        /// </summary>
        private Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>> DischargesValues { get; }
        private Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>> DischargesGuaranteeValues { get; }
        private Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>> DischargesAfterLastRepairValues { get; }
        private Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>> DischargesFromStartExpluatationValues { get; }
        private Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>> RemainGuaranteeValues { get; }
        private Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>> RemainAfterLastRepairValues { get; }
        private Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>> RemainFromStartExpluatationValues { get; }
        private Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>> ResourceBetweenRepair { get; }
        private Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>> ResourceBeforeFirstRepair { get; }
        private Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>> ResourceAssigned { get; }
        private Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>> ResourceGuarantee { get; }
        /// <summary>
        /// Distinct counter classes available to each detail passed to the constructor, found
        /// through the detail's standard detail; GetCounter reads it.
        /// </summary>
        private Dictionary<IDetail, List<ICounterClass>> Counters { get; }

        public ToirHistoricalDataManager(IDetail[] details, IEntityManager entityManager, IModel model, DateTime onDate)
        {
            _entityManager = entityManager;
            _model = model;
            _endDate = onDate;

            // Steps back to the start of the previous month, so onDate on the 15th of March gives
            // a begin date of the 1st of February. The window then covers all of February plus
            // March up to onDate.
            _beginDate = new DateTime(_endDate.Year, _endDate.Month, 1).AddMonths(-1);

            var historicalEntityType = model.GetEntityType("Dannie_istoricheskie");
            var counterEntityType = model.GetEntityType("Schetchik");
            var counterClassEntityType = model.GetEntityType("Spravochnik_vidov_schetchikov");
            var unitResourceEntityType = model.GetEntityType("Edinica_izmereniya_resursov");
            // Keeps rows whose detail is one of the given details, whose counter class does not
            // have the Kalendarnij flag set to true, and whose Data lies inside the window at both
            // ends inclusive.
            var filterExpression = Expression.And(Expression.In(Expression.EntityProperty("Realjnij_AiKI"), details.Select(d => d.Uid).ToArray()), Expression.NotEqual(Expression.EntityProperty("Schetchik.Spravochnik_schetchikov.Kalendarnij"), true),
                 Expression.LessOrEqual(Expression.EntityProperty("Data"), Expression.Constant(_endDate)),
                Expression.LessOrEqual(Expression.Constant(_beginDate), Expression.EntityProperty("Data")));

            // The query is ordered by Data, but SortByDate re-sorts each series after grouping
            // anyway.
            var historicalOptions = new RetrieveOptions<DannieIstoricheskie>(model)
            {
                Filter = filterExpression,
                OrderBy = new[] { new OrderByProperty(historicalEntityType.GetProperty("Data"), SortDirection.Ascending) }
            };
            // Only the properties listed here are requested for each row, so properties not added
            // are not requested and their values should not be relied on.
            historicalOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(historicalEntityType, "Data"));
            historicalOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(historicalEntityType, "Narabotka_PPR"));
            historicalOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(historicalEntityType, "Narabotka_SNE"));
            historicalOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(historicalEntityType, "Narabotka"));
            historicalOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(historicalEntityType, "Narabotka_Garantiya"));
            historicalOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(historicalEntityType, "Ostatok_PPR"));
            historicalOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(historicalEntityType, "Ostatok_SNE"));
            historicalOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(historicalEntityType, "Ostatok_Garantiya"));
            historicalOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(historicalEntityType, "Resurs_Do_1_remonta"));
            historicalOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(historicalEntityType, "Resurs_Garantiya"));
            historicalOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(historicalEntityType, "Resurs_Mezhremontnij"));
            historicalOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(historicalEntityType, "Resurs_Naznachennij"));

            // Loads the counter along with each row, then its class with the class's ordering and
            // unit data type. The grouping loop reads h.Counter.CounterClass for every row.
            var cntr = historicalOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(historicalEntityType, "Schetchik"));
            cntr.AddPropertyToLoad(new CombinedEntityPropertyInfo(counterEntityType, "Name"));
            var cc = cntr.AddPropertyToLoad(new CombinedEntityPropertyInfo(counterEntityType, "Spravochnik_schetchikov"));
            cc.AddPropertyToLoad(new CombinedEntityPropertyInfo(counterClassEntityType, "Poryadok"));
            cc.AddPropertyToLoad(new CombinedEntityPropertyInfo(counterClassEntityType, "Edinica_izmereniya"))
                .AddPropertyToLoad(new CombinedEntityPropertyInfo(unitResourceEntityType, "Tip_dannih"));
            var history = entityManager.GetEntities(historicalOptions);
            // Fetches every counter whose standard detail matches a standard detail of any given
            // detail, with all properties, to build the Counters map.
            var counters = entityManager.GetEntities(new RetrieveOptions<Schetchik>(model)
            {
                Filter = Expression.In(Expression.EntityProperty("Tipovoj_AiKI"), details.Select(d => d.StandardDetail.Uid).ToArray()),
                LoadAllProperties = true
            });
            // Details that share a standard detail get equal class lists. ToDictionary throws if
            // the details array holds the same detail twice.
            Counters = details.ToDictionary(d => d, d => counters.Where(c => c.StandardDetail.Equals(d.StandardDetail)).Select(c => c.CounterClass).Distinct().ToList());

            HistoricalData = new Dictionary<IDetail, Dictionary<ICounterClass, List<ICalculatedCounterTotalValue>>>();
            DischargesValues = new Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>>();
            DischargesAfterLastRepairValues = new Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>>();
            DischargesFromStartExpluatationValues = new Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>>();
            DischargesGuaranteeValues = new Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>>();
            RemainAfterLastRepairValues = new Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>>();
            RemainFromStartExpluatationValues = new Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>>();
            RemainGuaranteeValues = new Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>>();
            ResourceAssigned = new Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>>();
            ResourceBeforeFirstRepair = new Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>>();
            ResourceBetweenRepair = new Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>>();
            ResourceGuarantee = new Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>>();

            // A row is appended to every series under its own detail and counter class. Each
            // series therefore gets exactly one entry per row, and all eleven stay aligned by
            // date.
            foreach (var h in history)
            {
                // Rows without a detail or counter cannot be keyed into the nested dictionaries,
                // so they are dropped from every series.
                if (h.Detail == null || h.Counter == null)
                {
                    continue;
                }
                // GetOrAdd creates the inner dictionary and list on first use, so a detail or
                // class appears only when at least one row exists for it.
                DischargesValues.GetOrAdd(h.Detail, () => new Dictionary<ICounterClass, List<CounterValueItem>>()).GetOrAdd(h.Counter.CounterClass, () => new List<CounterValueItem>())
                    .Add(new CounterValueItem { To = h.DateTime, Value = h.Increment });
                DischargesAfterLastRepairValues.GetOrAdd(h.Detail, () => new Dictionary<ICounterClass, List<CounterValueItem>>()).GetOrAdd(h.Counter.CounterClass, () => new List<CounterValueItem>())
                    .Add(new CounterValueItem { To = h.DateTime, Value = h.TotalPpr });
                DischargesFromStartExpluatationValues.GetOrAdd(h.Detail, () => new Dictionary<ICounterClass, List<CounterValueItem>>()).GetOrAdd(h.Counter.CounterClass, () => new List<CounterValueItem>())
                    .Add(new CounterValueItem { To = h.DateTime, Value = h.TotalSne });
                DischargesGuaranteeValues.GetOrAdd(h.Detail, () => new Dictionary<ICounterClass, List<CounterValueItem>>()).GetOrAdd(h.Counter.CounterClass, () => new List<CounterValueItem>())
                    .Add(new CounterValueItem { To = h.DateTime, Value = h.TotalGuarantee });
                RemainAfterLastRepairValues.GetOrAdd(h.Detail, () => new Dictionary<ICounterClass, List<CounterValueItem>>()).GetOrAdd(h.Counter.CounterClass, () => new List<CounterValueItem>())
                    .Add(new CounterValueItem { To = h.DateTime, Value = h.RemainderPpr });
                RemainFromStartExpluatationValues.GetOrAdd(h.Detail, () => new Dictionary<ICounterClass, List<CounterValueItem>>()).GetOrAdd(h.Counter.CounterClass, () => new List<CounterValueItem>())
                    .Add(new CounterValueItem { To = h.DateTime, Value = h.RemainderSne });
                RemainGuaranteeValues.GetOrAdd(h.Detail, () => new Dictionary<ICounterClass, List<CounterValueItem>>()).GetOrAdd(h.Counter.CounterClass, () => new List<CounterValueItem>())
                    .Add(new CounterValueItem { To = h.DateTime, Value = h.RemainderGuarantee });
                // Resource fields use a null-conditional read, so a row with no resource still
                // adds an entry whose Value is null. A getter can then return null while still
                // setting a real date in its out parameter.
                ResourceAssigned.GetOrAdd(h.Detail, () => new Dictionary<ICounterClass, List<CounterValueItem>>()).GetOrAdd(h.Counter.CounterClass, () => new List<CounterValueItem>())
                    .Add(new CounterValueItem { To = h.DateTime, Value = h.ResourceAssigned?.Value });
                ResourceBeforeFirstRepair.GetOrAdd(h.Detail, () => new Dictionary<ICounterClass, List<CounterValueItem>>()).GetOrAdd(h.Counter.CounterClass, () => new List<CounterValueItem>())
                    .Add(new CounterValueItem { To = h.DateTime, Value = h.ResourceBeforeFirstRepair?.Value });
                ResourceBetweenRepair.GetOrAdd(h.Detail, () => new Dictionary<ICounterClass, List<CounterValueItem>>()).GetOrAdd(h.Counter.CounterClass, () => new List<CounterValueItem>())
                    .Add(new CounterValueItem { To = h.DateTime, Value = h.ResourceBetweenRepair?.Value });
                ResourceGuarantee.GetOrAdd(h.Detail, () => new Dictionary<ICounterClass, List<CounterValueItem>>()).GetOrAdd(h.Counter.CounterClass, () => new List<CounterValueItem>())
                    .Add(new CounterValueItem { To = h.DateTime, Value = h.ResourceGuarantee?.Value });
            }

            // Sorting must finish before any getter runs, because the getters take the last entry
            // not after a date and assume ascending order.
            SortByDate(DischargesValues);
            SortByDate(DischargesAfterLastRepairValues);
            SortByDate(DischargesFromStartExpluatationValues);
            SortByDate(DischargesGuaranteeValues);
            SortByDate(RemainAfterLastRepairValues);
            SortByDate(RemainFromStartExpluatationValues);
            SortByDate(RemainGuaranteeValues);
            SortByDate(ResourceAssigned);
            SortByDate(ResourceBeforeFirstRepair);
            SortByDate(ResourceBetweenRepair);
            SortByDate(ResourceGuarantee);
        }

        /// <summary>
        /// Sorts each list in place rather than replacing it, so the list objects held in the
        /// dictionaries stay the same. OrderBy is stable, so entries with equal To keep their query
        /// order.
        /// </summary>
        private void SortByDate(Dictionary<IDetail, Dictionary<ICounterClass, List<CounterValueItem>>> values)
        {
            foreach (var cs in values.Values)
            {
                foreach (var value in cs.Values)
                {
                    var sortedValues = value.OrderBy(val => val.To).ToArray();
                    value.Clear();
                    value.AddRange(sortedValues);
                }
            }
        }

        /// <summary>
        /// Returns null when the counter type's name is not also a CounterValueKind name, since
        /// CalculateTotals needs that kind to know how to combine values.
        /// </summary>
        public IValue GetDischargeValue(DateTime startDate, DateTime endDate, ICounterClass counterClass, IDetail detail)
        {
            if (!Enum.TryParse(counterClass.CounterType.ToString(), out CounterValueKind counterValueKind))
            {
                return null;
            }
            // Uses the cache only when the whole requested range lies inside the window. With a
            // window from the 1st of February to the 15th of March, a range from the 20th of
            // January to the 10th of February counts as a miss.
            if (startDate >= _beginDate && endDate <= _endDate)
            {
                // A detail or counter class with no loaded rows returns null here without
                // querying, even though the range is inside the window.
                if (DischargesValues.TryGetValue(detail, out var countersDict) && countersDict.TryGetValue(counterClass, out var values))
                {
                    // Passes each increment with its date, filtered to entries with To inside the
                    // requested range at both ends inclusive, to CalculateTotals.
                    return ValueHelper.CalculateTotals(values.Where(d => d.To >= startDate && d.To <= endDate).Select(d => new Tuple<IValue, DateTime?>(d.Value, d.To)), counterValueKind);
                }
                else
                {
                    return null;
                }
            }
            // The fallback query is narrowed to one counter class and one detail over the exact
            // requested range and loads only the date, increment and counter. Unlike the
            // constructor's query, it does not exclude counter classes whose Kalendarnij flag is
            // true.
            Misses++;
            var historicalEntityType = _model.GetEntityType("Dannie_istoricheskie");
            var filterExpression = Expression.And(Expression.Equal(Expression.EntityProperty("Schetchik.Spravochnik_schetchikov"), counterClass.Uid),
                 Expression.Equal(Expression.EntityProperty("Realjnij_AiKI"), detail.Uid),
                 Expression.LessOrEqual(Expression.EntityProperty("Data"), Expression.Constant(endDate)),
                 Expression.LessOrEqual(Expression.Constant(startDate), Expression.EntityProperty("Data")));

            var historicalOptions = new RetrieveOptions<DannieIstoricheskie>(_model)
            {
                Filter = filterExpression,
                OrderBy = new[] { new OrderByProperty(historicalEntityType.GetProperty("Data"), SortDirection.Ascending) }
            };
            historicalOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(historicalEntityType, "Data"));
            historicalOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(historicalEntityType, "Narabotka"));
            historicalOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(historicalEntityType, "Schetchik"));

            var history = _entityManager.GetEntities(historicalOptions);
            // Totals the fresh rows in the same way as the cached path, but reads the date from
            // Data instead of DateTime.
            return ValueHelper.CalculateTotals(history.Select(d => new Tuple<IValue, DateTime?>(d.Increment, d.Data)), counterValueKind);
        }

        /// <summary>
        /// Returns the latest running value dated on or before the given date, and reports that
        /// entry's date through dischargeEndDate. For entries dated the 5th, 20th and 3rd of the
        /// next month, a query for the 25th returns the entry from the 20th.
        /// </summary>
        public IValue GetAfterLastRepairDischargeValue(DateTime date, ICounterClass counterClass, IDetail detail, out DateTime dischargeEndDate)
        {
            // DateTime.MaxValue is the "no entry found" marker that callers receive alongside a
            // null result.
            dischargeEndDate = DateTime.MaxValue;
            if (DischargesAfterLastRepairValues.TryGetValue(detail, out var counterDict) && counterDict.TryGetValue(counterClass, out var values))
            {
                // Scans the sorted list from the end. A date earlier than the first entry finds
                // nothing and falls through to null.
                var item = values.LastOrDefault(x => x.To <= date);
                if (item != null)
                {
                    dischargeEndDate = item.To;
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetAfterLastRepairDischargeValue, run against the guarantee discharge
        /// series.
        /// </summary>
        public IValue GetGuaranteeDischargeValue(DateTime date, ICounterClass counterClass, IDetail detail, out DateTime dischargeEndDate)
        {
            dischargeEndDate = DateTime.MaxValue;
            if (DischargesGuaranteeValues.TryGetValue(detail, out var counterDict) && counterDict.TryGetValue(counterClass, out var values))
            {
                var item = values.LastOrDefault(x => x.To <= date);
                if (item != null)
                {
                    dischargeEndDate = item.To;
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Same latest-on-or-before lookup, run against the guarantee remainder series.
        /// </summary>
        public IValue GetGuaranteeRemainValue(DateTime date, ICounterClass counterClass, IDetail detail, out DateTime dischargeEndDate)
        {
            dischargeEndDate = DateTime.MaxValue;
            if (RemainGuaranteeValues.TryGetValue(detail, out var counterDict) && counterDict.TryGetValue(counterClass, out var values))
            {
                var item = values.LastOrDefault(x => x.To <= date);
                if (item != null)
                {
                    dischargeEndDate = item.To;
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Same latest-on-or-before lookup, run against the after-last-repair remainder series.
        /// </summary>
        public IValue GetAfterLastRepairRemainValue(DateTime date, ICounterClass counterClass, IDetail detail, out DateTime dischargeEndDate)
        {
            dischargeEndDate = DateTime.MaxValue;
            if (RemainAfterLastRepairValues.TryGetValue(detail, out var counterDict) && counterDict.TryGetValue(counterClass, out var values))
            {
                var item = values.LastOrDefault(x => x.To <= date);
                if (item != null)
                {
                    dischargeEndDate = item.To;
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Same latest-on-or-before lookup, run against the from-start discharge series.
        /// </summary>
        public IValue GetFromStartDischargeValue(DateTime date, ICounterClass counterClass, IDetail detail, out DateTime dischargeEndDate)
        {
            dischargeEndDate = DateTime.MaxValue;
            if (DischargesFromStartExpluatationValues.TryGetValue(detail, out var counterDict) && counterDict.TryGetValue(counterClass, out var values))
            {
                var item = values.LastOrDefault(x => x.To <= date);
                if (item != null)
                {
                    dischargeEndDate = item.To;
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike the other getters, this one falls back to a later entry when nothing is dated on
        /// or before the given date. remainDate can therefore come after the requested date.
        /// </summary>
        public IValue GetFromStartRemainValue(DateTime date, ICounterClass counterClass, IDetail detail, out DateTime remainDate)
        {
            remainDate = DateTime.MaxValue;
            if (RemainFromStartExpluatationValues.TryGetValue(detail, out var counterDict) && counterDict.TryGetValue(counterClass, out var values))
            {
                var item = values.LastOrDefault(x => x.To <= date);
                if (item != null)
                {
                    remainDate = item.To;
                    return item.Value;
                }
                // This line is reached only when every entry is later than date, so it returns the
                // earliest entry in the series. For entries on the 5th and 20th and a date of the
                // 1st, it returns the entry from the 5th with remainDate set to the 5th.
                item = values.FirstOrDefault(x => x.To >= date);
                if (item != null)
                {
                    remainDate = item.To;
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Latest-on-or-before lookup over the before-first-repair resource series. The entry's
        /// Value may be null when that row had no resource.
        /// </summary>
        public IValue GetBeforeFirstRepairResource(DateTime date, ICounterClass counterClass, IDetail detail, out DateTime resourceDate)
        {
            resourceDate = DateTime.MaxValue;
            if (ResourceBeforeFirstRepair.TryGetValue(detail, out var counterDict) && counterDict.TryGetValue(counterClass, out var values))
            {
                var item = values.LastOrDefault(x => x.To <= date);
                if (item != null)
                {
                    resourceDate = item.To;
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Latest-on-or-before lookup over the between-repairs resource series; a null Value with a
        /// real date means the matching row had no resource.
        /// </summary>
        public IValue GetBetweenRepairsResource(DateTime date, ICounterClass counterClass, IDetail detail, out DateTime resourceDate)
        {
            resourceDate = DateTime.MaxValue;
            if (ResourceBetweenRepair.TryGetValue(detail, out var counterDict) && counterDict.TryGetValue(counterClass, out var values))
            {
                var item = values.LastOrDefault(x => x.To <= date);
                if (item != null)
                {
                    resourceDate = item.To;
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Latest-on-or-before lookup over the assigned resource series, with the same null-Value
        /// behaviour as the other resource getters.
        /// </summary>
        public IValue GetAssignedResource(DateTime date, ICounterClass counterClass, IDetail detail, out DateTime resourceDate)
        {
            resourceDate = DateTime.MaxValue;
            if (ResourceAssigned.TryGetValue(detail, out var counterDict) && counterDict.TryGetValue(counterClass, out var values))
            {
                var item = values.LastOrDefault(x => x.To <= date);
                if (item != null)
                {
                    resourceDate = item.To;
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Latest-on-or-before lookup over the guarantee resource series, with the same null-Value
        /// behaviour as the other resource getters.
        /// </summary>
        public IValue GetGuaranteeResource(DateTime date, ICounterClass counterClass, IDetail detail, out DateTime resourceDate)
        {
            resourceDate = DateTime.MaxValue;
            if (ResourceGuarantee.TryGetValue(detail, out var counterDict) && counterDict.TryGetValue(counterClass, out var values))
            {
                var item = values.LastOrDefault(x => x.To <= date);
                if (item != null)
                {
                    resourceDate = item.To;
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the matching counter class with the lowest Priority, or null when the detail was
        /// not passed to the constructor or no class matches. Because the sort is stable, classes
        /// with equal Priority are tried in the order they were collected.
        /// </summary>
        public ICounterClass GetCounter(IDetail detail, Predicate<ICounterClass> filter)
        {
            if (Counters.TryGetValue(detail, out var counters))
            {
                return counters.OrderBy(counter => counter.Priority).FirstOrDefault(x=> filter(x));
            }
            return null;
        }
    }
}
