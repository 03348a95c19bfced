/*
 * Builds a day-by-day planning context for one planning object and moves cached counter states
 * forward through time. The constructor turns each planned process into an increment still to
 * accrue beyond the actual counter value. It files those processes by day and keeps, for each
 * counter class, an ordered list of plan points. It also turns the optional planned periods into
 * per-day rates. GetDischargeForDetailOnDate takes a detail's cached DischargeInfo and drives
 * ModifyPlanDischargeOnDateUntilCondition for each counter. That method applies process rules on
 * their days and adds increments from plan-point interpolation, a ramp from the start date, or
 * period rates. AddPlanProcessInformation extends the same collections later, and Clone copies
 * them so the copy can change on its own.
 */
namespace Dalritor.Toir.Entities.Planning {
    /// <summary>
    /// Instances hold mutable state: the per-detail cache and the process and plan-point
    /// collections change as callers advance dates or add processes.
    /// </summary>
    public class ToiRPlanDischargeContext : Dalritor.Toir.Algorithms.Plan.IPlanDischargeContext,
        System.ICloneable {
        /// <summary>
        /// Private constructor for clone method.
        /// </summary>
        private ToiRPlanDischargeContext() {
        }

        /// <summary>
        /// plannedDischargesVs may be null, which turns off the period-rate branch of the advancing
        /// code. The logger only receives data warnings. Processes dated before startDate still get
        /// a delta, but they are left out of _processes and of every plan-point list.
        /// </summary>
        public ToiRPlanDischargeContext(Dalritor.Toir.Algorithms.Plan.IPlanningObject planningObject,
            System.Collections.Generic.List<Dalritor.Toir.Algorithms.Plan.ISingleProcessInformation> currentProcesses,
            System.Collections.Generic.List<Dalritor.Toir.Entities.Planning.Znachenie_planovoj_narabotki_dlya_neskoljkih_VS>
                plannedDischargesVs, NLog.ILogger logger, System.DateTime startDate) {
            _startDate = startDate;
            PlanningObject = planningObject;

            // Only the list is new; the process objects are the caller's instances, so the delta
            // assignment here and the ordering fix below change them in place.
            var processes =
                new System.Collections.Generic.List<Dalritor.Toir.Algorithms.Plan.ISingleProcessInformation>(
                    currentProcesses);
            processes.ForEach(p => {
                var actual =
                    System.Linq.Enumerable.FirstOrDefault(
                        planningObject.ActualData[p.Detail],
                        a => a.Counter.CounterClass == p.CounterClass);
                // The delta is the planned total minus the actual total, that is, what is still to
                // accrue from the actual state; for example planned 1200 and actual 1000 give 200.
                // Calendar counters subtract as year durations, using the process date as the
                // start.
                if (actual != null)
                    p.PlanDischargeSneDelta = (p.CounterClass.IsCalendar)
                        ? ((Dalritor.Toir.Algorithms.Value.YearsDurationValue) p.PlanDischargeSne)
                            .SubtractValueWithStartDate(
                                (Dalritor.Toir.Algorithms.Value.YearsDurationValue) actual.TotalSne, p.Date)
                        : p.PlanDischargeSne.Subtract(actual.TotalSne);
                else {
                    // With no actual entry the delta keeps whatever value it had, and the process
                    // still goes into the collections built below.
                    logger.Warn(
                        System.String.Format(
                            "Для детали {0} в составе {1} задан счетчик {2} по которому нет актуальной информации.",
                            p.Detail.Name, planningObject.Root.Name, p.CounterClass.Name));
                }
            });


            // Keys are day dates, so processes on the same day share one list; sorting before
            // grouping keeps each list in time order.
            _processes =
                new System.Collections.Generic.SortedDictionary<System.DateTime,
                    System.Collections.Generic.List<Dalritor.Toir.Algorithms.Plan.ISingleProcessInformation>>(
                    System.Linq.Enumerable.ToDictionary(
                        System.Linq.Enumerable.GroupBy(
                            System.Linq.Enumerable.Where(
                                System.Linq.Enumerable.OrderBy(
                                    processes,
                                    p => p.Date),
                                p => p.Date >= _startDate),
                            p => p.Date.Date), p => p.Key, p => System.Linq.Enumerable.ToList(p))); {
                // For each counter class this keeps one point per day, namely the process with the
                // largest delta on that day. The lists come out in ascending day order because the
                // sequence is sorted before grouping. A class whose processes all precede
                // _startDate gets an empty list.
                var planInfoOrdered = System.Linq.Enumerable.ToDictionary(
                    System.Linq.Enumerable.GroupBy(
                        processes,
                        pi => pi.CounterClass), pi => pi.Key,
                    pi => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(
                        System.Linq.Enumerable.GroupBy(
                            System.Linq.Enumerable.Where(
                                System.Linq.Enumerable.OrderBy(pi, ppi => ppi.Date),
                                ppi => ppi.Date >= _startDate), pii => pii.Date.Date),
                        gr => System.Linq.Enumerable.First(System.Linq.Enumerable.OrderByDescending(
                            gr, it => it.PlanDischargeSneDelta)))));

                // Deltas along each list are forced to be non-decreasing. For example 10, 8, 12
                // becomes 10, 10, 12. Because each fix is written into the process before the next
                // comparison, 10, 8, 7 becomes 10, 10, 10.
                foreach (var planInformations in planInfoOrdered.Values) {
                    for (var i = 0; i < planInformations.Count; i++)
                        if (i < planInformations.Count - 1) {
                            Dalritor.Toir.Interfaces.Entity.IValue firstPlanDischarge =
                                planInformations[i].PlanDischargeSneDelta;
                            Dalritor.Toir.Interfaces.Entity.IValue secondPlanDischarge = planInformations[i + 1]
                                .PlanDischargeSneDelta;
                            if (firstPlanDischarge.CompareTo(secondPlanDischarge) > 0) {
                                logger.Warn(System.String.Format(
                                    "В данных задан прирост наработка на дату {0} равный {1}, что меньше, " +
                                    "чем указанный прирост наработки на дату {2} равный {3}. " +
                                    "Наработки будут считаться одинаковыми",
                                    planInformations[i + 1].Date, planInformations[i + 1].PlanDischargeSneDelta,
                                    planInformations[i].Date, planInformations[i].PlanDischargeSneDelta));
                                planInformations[i + 1].PlanDischargeSneDelta = firstPlanDischarge;
                            }
                        }
                }

                // Index k of _planInformation[c] and index k of _orderedDischargePointDates[c]
                // describe the same point, so both lists must keep the same length and order.
                _planInformation = System.Linq.Enumerable.ToDictionary(
                    planInfoOrdered,
                    pig => pig.Key,
                    pig => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(
                        pig.Value, pi => pi.PlanDischargeSneDelta)));
                _orderedDischargePointDates = System.Linq.Enumerable.ToDictionary(
                    planInfoOrdered,
                    pi => pi.Key,
                    pi => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(
                        pi.Value,
                        ppi => ppi.Date.Date)));
                _firstDischargePointDate = new System.Collections.Generic.Dictionary<
                    Dalritor.Toir.Interfaces.Entity.ICounterClass, System.DateTime>();
                _lastDischargePointDate = new System.Collections.Generic.Dictionary<
                    Dalritor.Toir.Interfaces.Entity.ICounterClass, System.DateTime>();
                // Only classes with at least one point get first and last dates; the advancing
                // code treats a missing entry as having no plan points.
                if (System.Linq.Enumerable.Any(_planInformation)) {
                    _firstDischargePointDate = System.Linq.Enumerable.ToDictionary(
                        System.Linq.Enumerable.Where(planInfoOrdered, it => System.Linq.Enumerable.Any(it.Value)),
                        pi => pi.Key, pi => System.Linq.Enumerable.First(pi.Value).Date.Date);
                    _lastDischargePointDate = System.Linq.Enumerable.ToDictionary(
                        System.Linq.Enumerable.Where(planInfoOrdered, it => System.Linq.Enumerable.Any(it.Value)),
                        pi => pi.Key, pi => System.Linq.Enumerable.Last(pi.Value).Date.Date);
                }
            }

            if (plannedDischargesVs != null) {
                // The start, end and rate dictionaries are each ordered by Data_S, so index i in
                // all three lists refers to the same period. Data_S and Data_Po are read through
                // .Value, so every entry needs both set.
                _plannedDischargesVsStartDates = System.Linq.Enumerable.ToDictionary(
                    System.Linq.Enumerable.GroupBy(
                        plannedDischargesVs,
                        pd => pd.Vid_schetchika),
                    pd => (Dalritor.Toir.Interfaces.Entity.ICounterClass) pd.Key,
                    pd => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(
                        System.Linq.Enumerable.OrderBy(
                            pd,
                            pdInner => pdInner.Data_S.Value.Date),
                        pdInner => pdInner.Data_S.Value.Date)));
                _plannedDischargesVsEndDates = System.Linq.Enumerable.ToDictionary(
                    System.Linq.Enumerable.GroupBy(
                        plannedDischargesVs,
                        pd => pd.Vid_schetchika),
                    pd => (Dalritor.Toir.Interfaces.Entity.ICounterClass) pd.Key,
                    pd => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(
                        System.Linq.Enumerable.OrderBy(
                            pd,
                            pdInner => pdInner.Data_S.Value.Date),
                        pdInner => pdInner.Data_Po.Value.Date)));
                // The per-day rate is the converted planned amount divided by the count of
                // Vozdushnie_suda and by the inclusive day count. For example, 300 over 1 to 10
                // Jan with a count of 3 gives 300 × 1/(3 × 10) = 10 per day.
                _plannedDischargesVs = System.Linq.Enumerable.ToDictionary(
                    System.Linq.Enumerable.GroupBy(
                        plannedDischargesVs,
                        pd => pd.Vid_schetchika),
                    pd => (Dalritor.Toir.Interfaces.Entity.ICounterClass) pd.Key,
                    pd => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(
                        System.Linq.Enumerable.OrderBy(
                            pd,
                            pdInner => pdInner.Data_S.Value.Date),
                        pdInner => pdInner.Vid_schetchika.ValueType.Converter.Convert(pdInner.Planovaya_narabotka).Multiply(
                            System.Decimal.One / (pdInner.Vozdushnie_suda.Count * System.Convert.ToDecimal((pdInner.Data_Po.Value.Date - pdInner.Data_S.Value.Date).TotalDays + 1))))));
                // The raw entries are kept for GetProcessExecutionPlace, which matches on full
                // date-times rather than on days.
                _dischargesVsEntities = plannedDischargesVs;
            }
        }

        /// <summary>
        /// Set by the public constructor or copied by Clone, and not reassigned after that.
        /// </summary>
        public Dalritor.Toir.Algorithms.Plan.IPlanningObject PlanningObject { get; private set; }

        /// <summary>
        /// Plan processes with key date for each date
        /// </summary>
        private System.Collections.Generic.SortedDictionary<System.DateTime,
            System.Collections.Generic.List<Dalritor.Toir.Algorithms.Plan.ISingleProcessInformation>> _processes;

        /// <summary>
        /// Holds, per counter class, the non-decreasing plan deltas, aligned by index with
        /// _orderedDischargePointDates.
        /// </summary>
        private System.Collections.Generic.Dictionary<Dalritor.Toir.Interfaces.Entity.ICounterClass,
            System.Collections.Generic.List<Dalritor.Toir.Interfaces.Entity.IValue>> _planInformation;

        /// <summary>
        /// Holds the period start days, ordered ascending, with the same index order as
        /// _plannedDischargesVsEndDates and _plannedDischargesVs.
        /// </summary>
        private System.Collections.Generic.Dictionary<Dalritor.Toir.Interfaces.Entity.ICounterClass,
            System.Collections.Generic.List<System.DateTime>> _plannedDischargesVsStartDates;

        /// <summary>
        /// Holds the period end days, listed in the order of their start days.
        /// </summary>
        private System.Collections.Generic.Dictionary<Dalritor.Toir.Interfaces.Entity.ICounterClass,
            System.Collections.Generic.List<System.DateTime>> _plannedDischargesVsEndDates;

        /// <summary>
        /// Holds the per-day increment of each period. It is null when no periods were given, and
        /// the advancing code then returns once it runs out of plan points.
        /// </summary>
        private System.Collections.Generic.Dictionary<Dalritor.Toir.Interfaces.Entity.ICounterClass,
            System.Collections.Generic.List<Dalritor.Toir.Interfaces.Entity.IValue>> _plannedDischargesVs;

        /// <summary>
        /// Holds the plan-point dates per counter class. Position 0 is always the earliest, because
        /// inserts keep ascending order.
        /// </summary>
        private System.Collections.Generic.Dictionary<Dalritor.Toir.Interfaces.Entity.ICounterClass,
            System.Collections.Generic.List<System.DateTime>> _orderedDischargePointDates;

        /// <summary>
        /// Holds the first plan-point day per counter class. It is present only for classes with
        /// points, and AddPlanProcessInformation resets it from the head of the list.
        /// </summary>
        private System.Collections.Generic.Dictionary<Dalritor.Toir.Interfaces.Entity.ICounterClass, System.DateTime>
            _firstDischargePointDate;

        /// <summary>
        /// Holds the last plan-point day per counter class. It only ever moves later.
        /// </summary>
        private System.Collections.Generic.Dictionary<Dalritor.Toir.Interfaces.Entity.ICounterClass, System.DateTime>
            _lastDischargePointDate;

        /// <summary>
        /// Holds one DischargeInfo per detail, created on first request.
        /// GetDischargeForDetailOnDate advances it in place, so later requests continue from where
        /// earlier ones stopped.
        /// </summary>
        private System.Collections.Generic.Dictionary<Dalritor.Toir.Interfaces.Entity.IDetail,
            Dalritor.Toir.Algorithms.Plan.DischargeInfo> _cache =
            new System.Collections.Generic.Dictionary<Dalritor.Toir.Interfaces.Entity.IDetail,
                Dalritor.Toir.Algorithms.Plan.DischargeInfo>();

        /// <summary>
        /// Processes before this date are ignored. Non-calendar counters start here, and the ramp
        /// toward the first plan point is measured from here.
        /// </summary>
        private System.DateTime _startDate;

        private System.Collections.Generic.List<Dalritor.Toir.Entities.Planning.Znachenie_planovoj_narabotki_dlya_neskoljkih_VS>
            _dischargesVsEntities;
        
        /// <summary>
        /// Applies the rules of the processes filed exactly on DischargeInfo.DateTime and does not
        /// move the date. FirstOrDefault on the sorted dictionary yields the earliest key on or
        /// after that date. A default pair has a null Value, hence the check. A time-of-day part
        /// never equals a midnight key, so no rules run in that case.
        /// </summary>
        public void ApplyProcessesForDischarge(Dalritor.Toir.Algorithms.Plan.CounterClassDischargeInfo dischargeInfo) {
            System.DateTime dateCurrent = dischargeInfo.DateTime;
            var kv = System.Linq.Enumerable.FirstOrDefault(_processes, p => p.Key >= dateCurrent);
            System.DateTime dateNext = kv.Value != null ? kv.Key : System.DateTime.MaxValue;
            if (dateCurrent == dateNext) {
                foreach (var singleProcessInformation in kv.Value) {
                    singleProcessInformation.MainInformation.Rule
                        .ModifyDischarge(dischargeInfo, singleProcessInformation);
                }
            }
        }

        /// <summary>
        /// Moves one counter's state forward a day at a time from its DateTime while
        /// condition(info, date) stays true, applying process rules when a process day is reached.
        /// Progress lives in the local dateCurrent; GetDischargeForDetailOnDate sets DateTime
        /// afterwards.
        /// </summary>
        public void ModifyPlanDischargeOnDateUntilCondition(Dalritor.Toir.Algorithms.Plan.CounterClassDischargeInfo dischargeInfo,
            System.Func<Dalritor.Toir.Algorithms.Plan.CounterClassDischargeInfo, System.DateTime, bool> condition) {
            var sysCounter = dischargeInfo.CounterClass;
            System.DateTime dateCurrent = dischargeInfo.DateTime;
            var kv = System.Linq.Enumerable.FirstOrDefault(_processes, p => p.Key >= dateCurrent);
            System.DateTime dateNext = kv.Value != null ? kv.Key : System.DateTime.MaxValue;
            // Each pass applies any processes on the current day, then advances through exactly
            // one of the branches below; the while test decides whether another pass is needed.
            do {
                if (dateCurrent == dateNext) {
                    foreach (var singleProcessInformation in kv.Value) {
                        singleProcessInformation.MainInformation.Rule
                            .ModifyDischarge(dischargeInfo, singleProcessInformation);
                    }

                    if (!condition(dischargeInfo, dateCurrent))
                        break;
                    // The search starts at the next day so that the processes just applied are not
                    // found again.
                    kv = System.Linq.Enumerable.FirstOrDefault(_processes,
                        p => p.Key >= dateCurrent.AddDays(1.0));
                    dateNext = kv.Value != null ? kv.Key : System.DateTime.MaxValue;
                }

                // Calendar counters step one day at a time with a null increment and stop when
                // condition fails or the next process day is reached.
                if (sysCounter.IsCalendar) {
                    do {
                        dateCurrent = dateCurrent.AddDays(1.0);
                        dischargeInfo.AddDischarge(null, dateCurrent);
                        if (!condition(dischargeInfo, dateCurrent))
                            break;
                    } while (dateCurrent < dateNext);
                } else {
                    System.DateTime dateStart;
                    var hasFirstPoint = _firstDischargePointDate.TryGetValue(sysCounter, out dateStart);
                    // Interpolation is used only when the current day lies on or after the first
                    // point and strictly before the last one, and at least two points exist.
                    // Otherwise control falls through to the branches below.
                    if (hasFirstPoint && dateStart <= dateCurrent.Date) {
                        if (dateCurrent.Date < _lastDischargePointDate[sysCounter].Date &&
                            _orderedDischargePointDates[sysCounter].Count > 1) {
                            // dateCurrent < last
                            // something between first and last

                            int index = _orderedDischargePointDates[sysCounter].Count - 2;
                            // The scan goes backwards from the second-to-last point to find the
                            // latest point on or before the current day. Since the first point is
                            // not after the current day, index stays at 0 or above, and index + 1
                            // is the interval's end.
                            for (; index >= 0; index--)
                                if (_orderedDischargePointDates[sysCounter][index].Date <= dateCurrent.Date)
                                    break;
                            var startDate = _orderedDischargePointDates[sysCounter][index]; 
                            var endDate = _orderedDischargePointDates[sysCounter][index + 1];
                            var startValue = _planInformation[sysCounter][index];
                            var endValue = _planInformation[sysCounter][index + 1];
                            do {
                                dateCurrent = dateCurrent.AddDays(1.0);

                                // The daily increment is the delta gained across the interval
                                // divided by its length in days. For example, 100 on 1 Mar and 150
                                // on 11 Mar give 50 × 1/10 = 5 per day.
                                dischargeInfo.AddDischarge(
                                    endValue.Subtract(startValue).Multiply(
                                        System.Convert.ToDecimal(1.0 / (endDate - startDate).TotalDays)),
                                    dateCurrent);

                                if (!condition(dischargeInfo, dateCurrent) || !(dateCurrent < dateNext))
                                    break;
                            } while (dateCurrent < endDate);
                            // In a do-while, continue jumps to the while test, so the next pass
                            // starts from the new dateCurrent and may pick the next interval.
                            continue;
                        }
                    }

                    // Before the first point the counter ramps from zero at _startDate to the
                    // first delta. For example, start 1 Jan and first point 11 Jan with 50 give 5
                    // per day. A day on or after the last point skips this branch and goes on to
                    // the planned periods.
                    if (hasFirstPoint && dateCurrent.Date < dateStart) {
                        // dateCurrent < first
                        // something before first
                        System.DateTime start = _startDate; 
                        System.DateTime end = _orderedDischargePointDates[sysCounter][0];
                        Dalritor.Toir.Interfaces.Entity.IValue zeroValue = sysCounter.ValueType.Zero;
                        Dalritor.Toir.Interfaces.Entity.IValue endValue = _planInformation[sysCounter][0];
                        do {
                            dateCurrent = dateCurrent.AddDays(1.0);

                            dischargeInfo.AddDischarge(
                                endValue.Subtract(zeroValue).Multiply(
                                    System.Convert.ToDecimal(1.0 / (end - start).TotalDays)),
                                dateCurrent);

                            if (!condition(dischargeInfo, dateCurrent) || !(dateCurrent < dateNext))
                                break;
                        } while (dateCurrent < dateStart);
                    } else if (_plannedDischargesVs == null)
                        return;
                    else if (!_plannedDischargesVs.TryGetValue(sysCounter, out var list))
                        return;
                    else {
                        // Records whether the current day fell inside any period, which chooses
                        // between stepping at the period rate and jumping across a gap.
                        bool isInterval = false;
                        var start = _plannedDischargesVsStartDates[sysCounter];
                        var end = _plannedDischargesVsEndDates[sysCounter];
                        // Periods are checked in start order, and both ends are inclusive.
                        for (int i = 0; i < start.Count; i++)
                            if (dateCurrent >= start[i] && dateCurrent <= end[i]) {
                                var vsEnd = end[i];
                                var discharge = list[i];
                                isInterval = true;
                                // Starting on 1 Jan inside a 1 to 10 Jan period, the loop adds
                                // increments dated 2 Jan through 11 Jan. That is ten increments,
                                // matching the ten inclusive days used in the rate.
                                do {
                                    dateCurrent = dateCurrent.AddDays(1.0);
                                    dischargeInfo.AddDischarge(discharge, dateCurrent);
                                } while (condition(dischargeInfo, dateCurrent)
                                         && dateCurrent < dateNext
                                         && dateCurrent <= vsEnd);

                                // Unless stopped, the scan goes on to later periods, so a period
                                // starting right after vsEnd continues from the new date.
                                if (!condition(dischargeInfo, dateCurrent) || !(dateCurrent < dateNext))
                                    break;
                            }

                        // Outside every utilisation period: before the first period the counter
                        // jumps with a zero increment to the first period start; in a gap between
                        // periods it jumps to the next start; an earlier next process date stops
                        // the jump there; after the last period nothing more can be projected.
                        if (!isInterval)
                        if (dateCurrent < start[0]) {
                            var target = dateNext < start[0] ? dateNext : start[0];
                            dischargeInfo.AddDischarge(dischargeInfo.CounterClass.ValueType.Zero, target);
                            dateCurrent = target;
                        } else {
                            bool isSet = false;
                            for (int i = 0; i < start.Count - 1; i++)
                                if (dateCurrent < start[i + 1] && dateCurrent > end[i]) {
                                    var target = dateNext < start[i + 1] ? dateNext : start[i + 1];
                                    dischargeInfo.AddDischarge(dischargeInfo.CounterClass.ValueType.Zero, target);
                                    dateCurrent = target;
                                    isSet = true;
                                    break;
                                }
                            if (!isSet) return;
                        }
                    }
                }
            } while (dateCurrent == dateNext || condition(dischargeInfo, dateCurrent));
        }

        /// <summary>
        /// Brings every counter of the detail up to dischargeDate and returns the cached object
        /// itself, not a copy.
        /// </summary>
        public Dalritor.Toir.Algorithms.Plan.DischargeInfo GetDischargeForDetailOnDate(Dalritor.Toir.Interfaces.Entity.IDetail detail,
            System.DateTime dischargeDate) {
            var discharges = GetCachedDischargeInfo(detail);
            foreach (var discharge in System.Linq.Enumerable.Select(
                discharges,
                dischargePair => dischargePair.Value)) {
                // Entries already at or past dischargeDate are left alone; nothing is rewound, so
                // asking for an earlier date returns the later state.
                if (discharge.DateTime < dischargeDate) {
                    ModifyPlanDischargeOnDateUntilCondition(discharge,
                        (info, date) => date < dischargeDate);
                    discharge.DateTime = dischargeDate;
                }
            }

            return discharges;
        }

        /// <summary>
        /// The entry is added to the cache before it is filled, and nothing in this method removes
        /// it later.
        /// </summary>
        private Dalritor.Toir.Algorithms.Plan.DischargeInfo GetCachedDischargeInfo(Dalritor.Toir.Interfaces.Entity.IDetail detail) {
            Dalritor.Toir.Algorithms.Plan.DischargeInfo result;
            if (_cache.TryGetValue(detail, out result))
                return result;
            result = new Dalritor.Toir.Algorithms.Plan.DischargeInfo();
            _cache.Add(detail, result);
            // Only counters flagged CountSne get an entry; others never appear in the result.
            foreach (var actual in PlanningObject.ActualData[detail])
                if (actual.Counter.CountSne) {
                    if (actual.Counter.CounterClass.IsCalendar) {
                        // The first date is found by going back TotalSne from the actual date. The
                        // PPR date does the same with TotalPpr and falls back to the first date
                        // when TotalPpr is null. The guarantee date stays null when TotalGuarantee
                        // is null.
                        var firstDate = actual.DateTime.Date +
                                    ((Dalritor.Toir.Algorithms.Value.YearsDurationValue) actual.TotalSne.Negate()).Value;
                        var ppr = actual.TotalPpr == null
                            ? firstDate
                            : actual.DateTime.Date +
                              ((Dalritor.Toir.Algorithms.Value.YearsDurationValue) actual.TotalPpr.Negate()).Value;

                        result.Add(actual.Counter.CounterClass, new Dalritor.Toir.Algorithms.Plan.CalendarCounterClassDischargeInfo(
                            actual.DateTime.Date, firstDate, ppr,
                            actual.TotalGuarantee == null
                                ? (System.DateTime?) null
                                : actual.DateTime.Date +
                                  ((Dalritor.Toir.Algorithms.Value.YearsDurationValue) actual.TotalGuarantee.Negate()).Value,
                            _startDate) {
                            CounterClass = actual.Counter.CounterClass,
                            Detail = detail
                        });
                    }
                    else {
                        // Non-calendar state starts at _startDate, whatever the actual entry's
                        // date, with the actual totals and a zero increment. TotalPpr defaults to
                        // TotalSne.
                        result.Add(
                            actual.Counter.CounterClass,
                            new Dalritor.Toir.Algorithms.Plan.CounterClassDischargeInfo {
                                CounterClass = actual.Counter.CounterClass,
                                Detail = detail,
                                TotalSne = actual.TotalSne,
                                DateTime = _startDate,
                                IncrementSne = actual.Counter.CounterClass.ValueType.Zero,
                                TotalGuarantee = actual.TotalGuarantee,
                                TotalPpr = actual.TotalPpr ?? actual.TotalSne
                            });
                    }
                }

            return result;
        }
        
        /// <summary>
        /// Returns the station of the first entry whose range contains date, with both ends
        /// inclusive. It returns null when no periods were given or none match.
        /// </summary>
        public Dalritor.Toir.Interfaces.Planning.IStation GetProcessExecutionPlace(System.DateTime date) {
            return _dischargesVsEntities == null
                ? null
                : System.Linq.Enumerable.FirstOrDefault(
                    _dischargesVsEntities,
                    pd => date >= pd.Data_S && date <= pd.Data_Po)?.Linejnaya_stanciya;
        }

        /// <summary>
        /// With canModifyDischargeFlow the process also becomes a plan point. Either way it is
        /// filed in _processes under its day, so ApplyProcessesForDischarge and the advancing loop
        /// will run its rule.
        /// </summary>
        public void AddPlanProcessInformation(Dalritor.Toir.Algorithms.Plan.ISingleProcessInformation newNextPlanInformation,
            bool canModifyDischargeFlow) {
            if (canModifyDischargeFlow) {
                if (_planInformation.ContainsKey(newNextPlanInformation.CounterClass)) {
                    // The new point goes before the first point on or after its day. For example,
                    // points on 1 Mar and 10 Mar plus a new 5 Mar point give index 1, so it lands
                    // between them. A point on the same day with an equal delta drops the new one.
                    // No later point means append.
                    var index = _orderedDischargePointDates[newNextPlanInformation.CounterClass]
                        .FindIndex(opd => opd >= newNextPlanInformation.Date.Date);
                    if (index >= 0) {
                        if (_planInformation[newNextPlanInformation.CounterClass][index].CompareTo(newNextPlanInformation.PlanDischargeSneDelta) != 0) {
                            _planInformation[newNextPlanInformation.CounterClass]
                                .Insert(index, newNextPlanInformation.PlanDischargeSneDelta);
                            _orderedDischargePointDates[newNextPlanInformation.CounterClass]
                                .Insert(index, newNextPlanInformation.Date);
                        }
                    }
                    else {
                        _planInformation[newNextPlanInformation.CounterClass].Add(
                            newNextPlanInformation.PlanDischargeSneDelta);
                        _orderedDischargePointDates[newNextPlanInformation.CounterClass]
                            .Add(newNextPlanInformation.Date);
                    }
                }
                else {
                    _planInformation.Add(newNextPlanInformation.CounterClass,
                        new System.Collections.Generic.List<Dalritor.Toir.Interfaces.Entity.IValue>() {
                            newNextPlanInformation.PlanDischargeSneDelta
                        });
                    _orderedDischargePointDates.Add(newNextPlanInformation.CounterClass,
                        new System.Collections.Generic.List<System.DateTime>() {newNextPlanInformation.Date});
                }

                // The last date only moves later. The first date is then read from the head of the
                // list, because an insert at index 0 can make a new earliest point.
                if (!_firstDischargePointDate.ContainsKey(newNextPlanInformation.CounterClass)) {
                    _firstDischargePointDate.Add(newNextPlanInformation.CounterClass, newNextPlanInformation.Date);
                    _lastDischargePointDate.Add(newNextPlanInformation.CounterClass, newNextPlanInformation.Date);
                } else if (newNextPlanInformation.Date >
                           _lastDischargePointDate[newNextPlanInformation.CounterClass]) {
                    _lastDischargePointDate[newNextPlanInformation.CounterClass] = newNextPlanInformation.Date;
                }

                _firstDischargePointDate[newNextPlanInformation.CounterClass] =
                    _orderedDischargePointDates[newNextPlanInformation.CounterClass][0].Date;
            }

            // Keys use the Date part of the given date, so they match the constructor keys for the
            // same day whatever the time of day.
            if (!_processes.ContainsKey(newNextPlanInformation.Date.Date)) {
                _processes.Add(newNextPlanInformation.Date.Date,
                    new System.Collections.Generic.List<Dalritor.Toir.Algorithms.Plan.ISingleProcessInformation>());
            }

            _processes[newNextPlanInformation.Date.Date].Add(newNextPlanInformation);
        }

        /// <summary>
        /// The collections changed by AddPlanProcessInformation are copied, so adding to the clone
        /// leaves the original's lists alone; the process objects inside are shared. The period
        /// dictionaries are shared; none of the methods here change them after construction. Each
        /// cached DischargeInfo is replaced by its own Clone().
        /// </summary>
        public object Clone() {
            return new ToiRPlanDischargeContext() {
                PlanningObject = PlanningObject,
                _startDate = _startDate,
                _processes = new System.Collections.Generic.SortedDictionary<System.DateTime, System.Collections.Generic.List<Dalritor.Toir.Algorithms.Plan.ISingleProcessInformation>>(System.Linq.Enumerable.ToDictionary(_processes, it => it.Key, it => new System.Collections.Generic.List<Dalritor.Toir.Algorithms.Plan.ISingleProcessInformation>(it.Value))),
                _planInformation = System.Linq.Enumerable.ToDictionary(_planInformation, it => it.Key, it => new System.Collections.Generic.List<Dalritor.Toir.Interfaces.Entity.IValue>(it.Value)),
                _orderedDischargePointDates = System.Linq.Enumerable.ToDictionary(_orderedDischargePointDates, it => it.Key, it => new System.Collections.Generic.List<System.DateTime>(it.Value)),
                _firstDischargePointDate = new System.Collections.Generic.Dictionary<Dalritor.Toir.Interfaces.Entity.ICounterClass, System.DateTime>(_firstDischargePointDate),
                _lastDischargePointDate = new System.Collections.Generic.Dictionary<Dalritor.Toir.Interfaces.Entity.ICounterClass, System.DateTime>(_lastDischargePointDate),
                _plannedDischargesVsStartDates = _plannedDischargesVsStartDates,
                _plannedDischargesVs = _plannedDischargesVs,
                _plannedDischargesVsEndDates = _plannedDischargesVsEndDates,
                _dischargesVsEntities = _dischargesVsEntities,
                _cache = System.Linq.Enumerable.ToDictionary(_cache, it => it.Key, it => (Dalritor.Toir.Algorithms.Plan.DischargeInfo)it.Value.Clone()),
            };
        }
    }
}
