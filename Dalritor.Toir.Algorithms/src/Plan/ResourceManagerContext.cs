/*
 * Keeps dated resource records of four kinds (before first repair, between repairs, assigned,
 * guarantee), each kept separately for concrete parts and for their standard types and keyed by
 * counter class, and answers which value applies on a given date. The four public getters reset
 * the end date and share one lookup that walks up the part's Parent chain, trying the part's own
 * records before its standard type's. SetZeroAssignedResource, AddProdlenie and
 * CloseAllProlongation edit the concrete-part lists in place and insert at positions ordered by
 * From, an order the lookup relies on. AddPlanProcessInformation hands the context to a plan rule,
 * and Clone builds new lists so that inserts on the copy do not reach the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Plan
{
    /// <summary>
    /// All maps are public settable properties that must be filled before use. Nothing here adds
    /// missing keys, so the editing methods index directly and throw KeyNotFoundException on an
    /// unknown part or counter class, while the lookup skips absent keys.
    /// </summary>
    public class ResourceManagerContext : IResourceManagerContext, ICloneable
    {
        #region Для реальных деталей и сборочных единиц

        /// <summary>
        /// Состояние ресурсов между ремонтами
        /// </summary>
        public Dictionary<IDetail, Dictionary<ICounterClass, List<ResourceItem>>> ResourceBetweenRepair { get; set; }

        /// <summary>
        /// Состояние ресурсов до первого ремонта
        /// </summary>
        public Dictionary<IDetail, Dictionary<ICounterClass, List<ResourceItem>>> ResourceBeforeFirstRepair { get; set; }

        /// <summary>
        /// Состояние ресурсов назначенных
        /// </summary>
        public Dictionary<IDetail, Dictionary<ICounterClass, List<ResourceItem>>> ResourceAssigned { get; set; }

        /// <summary>
        /// Состояние ресурсов гарантийных
        /// </summary>
        public Dictionary<IDetail, Dictionary<ICounterClass, List<ResourceItem>>> ResourceGuarantee { get; set; }

        #endregion
        #region Для типовых деталей и сборочных единиц

        /// <summary>
        /// Состояние ресурсов между ремонтами для типовых деталей и сборочных единиц
        /// </summary>
        public Dictionary<IStandardDetail, Dictionary<ICounterClass, List<ResourceItem>>> StandardResourceBetweenRepair { get; set; }

        /// <summary>
        /// Состояние ресурсов до первого ремонта для типовых деталей и сборочных единиц
        /// </summary>
        public Dictionary<IStandardDetail, Dictionary<ICounterClass, List<ResourceItem>>> StandardResourceBeforeFirstRepair { get; set; }

        /// <summary>
        /// Состояние ресурсов назначенных для типовых деталей и сборочных единиц
        /// </summary>
        public Dictionary<IStandardDetail, Dictionary<ICounterClass, List<ResourceItem>>> StandardResourceAssigned { get; set; }

        /// <summary>
        /// Состояние ресурсов гарантийных для типовых деталей и сборочных единиц
        /// </summary>
        public Dictionary<IStandardDetail, Dictionary<ICounterClass, List<ResourceItem>>> StandardResourceGuarantee { get; set; }

        #endregion

        /// <summary>
        /// Counter classes per concrete part, read only by GetAllCounterClassesForDetail; Clone
        /// copies this map but shares its lists.
        /// </summary>
        public Dictionary<IDetail, List<ICounterClass>> Counters { get; set; }

        #region Методы

        /// <summary>
        /// Получить ресурс до первого ремонта
        /// </summary>
        /// <param name="date">Дата</param>
        /// <param name="counterClass">Класс учета</param>
        /// <param name="detail">Конструктивная часть</param>
        /// <param name="resourceEndDate">До какой даты действует исходный ресур</param>
        /// <returns>Результирующий ресурс на указанную дату</returns>
        public IValue GetBeforeFirstRepairResource(DateTime date, ICounterClass counterClass, IDetail detail, out DateTime resourceEndDate)
        {
            // Starts at MaxValue so the shared lookup can only lower it; the caller gets the
            // earliest date on which the returned value may stop applying.
            resourceEndDate = DateTime.MaxValue;
            return GetResourceValue(date, counterClass, ref resourceEndDate, detail, ResourceBeforeFirstRepair, StandardResourceBeforeFirstRepair);
        }

        /// <summary>
        /// Получить значение ресурса между ремонтами
        /// с учетом назначенностей и пролонгаций
        /// </summary>
        public IValue GetBetweenRepairsResource(DateTime date, ICounterClass counterClass, IDetail detail, out DateTime resourceEndDate)
        {
            resourceEndDate = DateTime.MaxValue;
            // Same lookup as the other getters; only the pair of maps passed differs.
            return GetResourceValue(date, counterClass, ref resourceEndDate, detail, ResourceBetweenRepair, StandardResourceBetweenRepair);
        }

        /// <summary>
        /// Получить назначенный ресурс
        /// </summary>
        /// <param name="date">Дата</param>
        /// <param name="counterClass">Класс учета</param>
        /// <param name="detail">Конструктивная часть</param>
        /// <param name="resourceEndDate">До какой даты действует исходный ресур</param>
        /// <returns>Результирующий ресурс на указанную дату</returns>
        public IValue GetAssignedResource(DateTime date, ICounterClass counterClass, IDetail detail, out DateTime resourceEndDate)
        {
            resourceEndDate = DateTime.MaxValue;
            return GetResourceValue(date, counterClass, ref resourceEndDate, detail, ResourceAssigned, StandardResourceAssigned);
        }

        /// <summary>
        /// Получить гарантийный ресурс
        /// </summary>
        /// <param name="date">Дата</param>
        /// <param name="counterClass">Класс учета</param>
        /// <param name="detail">Конструктивная часть</param>
        /// <param name="resourceEndDate">До какой даты действует исходный ресур</param>
        /// <returns>Результирующий ресурс на указанную дату</returns>
        public IValue GetGuaranteeResource(DateTime date, ICounterClass counterClass, IDetail detail, out DateTime resourceEndDate)
        {
            resourceEndDate = DateTime.MaxValue;
            return GetResourceValue(date, counterClass, ref resourceEndDate, detail,
                                    ResourceGuarantee, StandardResourceGuarantee);
        }


        /// <summary>
        /// Получить значение ресурса
        /// </summary>
        /// <param name="resourcesReal">Коллекция ресурсов</param>
        /// <param name="resourcesStandard">Коллекция ресурсов</param>
        private IValue GetResourceValue(DateTime date, ICounterClass counterClass, ref DateTime resourceEndDate, IDetail curDetail,
                                        Dictionary<IDetail, Dictionary<ICounterClass, List<ResourceItem>>> resourcesReal,
                                        Dictionary<IStandardDetail, Dictionary<ICounterClass, List<ResourceItem>>> resourcesStandard
            )
        {
            // Each pass examines one level of the Parent chain and either returns an active value
            // or moves up; resourceEndDate is passed by ref, so limits found at lower levels stay
            // in force after the walk climbs.
            while (curDetail != null)
            {
                bool isReal = true;
                List<ResourceItem> resources;
                Dictionary<ICounterClass, List<ResourceItem>> crs;
                // The part's own records come first; the standard type's map is consulted only
                // when the part has no list for this counter class.
                if (resourcesReal.TryGetValue(curDetail, out crs))
                {
                    if (!crs.TryGetValue(counterClass, out resources))
                    {
                        // The part has entries for other counter classes but not this one, so the
                        // standard type of the same part is tried before climbing.
                        if (resourcesStandard.TryGetValue(curDetail.StandardDetail, out crs))
                        {
                            if (!crs.TryGetValue(counterClass, out resources))
                            {
                                // Neither map has this counter class at this level, so the search
                                // moves to the parent part.
                                curDetail = curDetail.Parent;
                                continue;
                            }
                            isReal = false;
                        }
                        else
                        {
                            curDetail = curDetail.Parent;
                            continue;
                        }
                    }
                }
                else if (resourcesStandard.TryGetValue(curDetail.StandardDetail, out crs))
                {
                    if (!crs.TryGetValue(counterClass, out resources))
                    {
                        curDetail = curDetail.Parent;
                        continue;
                    }
                    // Marking the list as standard stops the later fallback branch from looking up
                    // the same standard list a second time.
                    isReal = false;
                }
                else
                {
                    curDetail = curDetail.Parent;
                    continue;
                }

                // An item is active when From <= date < To, or when To is null. LastOrDefault
                // takes the last match in list order; because lists are ordered by From, the
                // latest start wins. For example, with an Apply from day 1 and a Prolongation from
                // day 5, both open, a query for day 7 gets the prolongation's value.
                ResourceItem last = resources.LastOrDefault(ri => ri.From <= date && (ri.To == null || ri.To > date));
                if (last != null)
                {
                    // An open item places no limit; a closed one caps the end date at its To.
                    DateTime resEnd = last.To ?? DateTime.MaxValue;
                    if (resEnd < resourceEndDate) resourceEndDate = resEnd;
                    // FirstOrDefault relies on the From ordering to find the earliest item
                    // starting after the date. Example: item A runs from day 1 to day 15 and item
                    // B starts on day 20; at day 10, A is returned with end day 15, and day 20
                    // does not lower it further.
                    var resNext = resources.FirstOrDefault(ri => ri.From > date);
                    DateTime next = resNext != null ? resNext.From : DateTime.MaxValue;
                    if (next < resourceEndDate) resourceEndDate = next;
                }
                else if (isReal)
                {
                    // No real item is active, but the next real start is kept, because from then
                    // on the real records would take over from any standard value.
                    var resNext = resources.FirstOrDefault(ri => ri.From > date);
                    DateTime next = resNext != null ? resNext.From : DateTime.MaxValue;
                    // This reassigns resources and last to the standard type's list, so a hit here
                    // is what gets returned below.
                    if (resourcesStandard.TryGetValue(curDetail.StandardDetail, out crs) && crs.TryGetValue(counterClass, out resources))
                    {
                        last = resources.LastOrDefault(ri => ri.From <= date && (ri.To == null || ri.To > date));
                        if (last != null)
                        {
                            // A null To makes this lifted comparison false, so an open-ended
                            // standard item leaves the end date unchanged.
                            if (last.To < resourceEndDate)
                            {
                                resourceEndDate = last.To.Value;
                            }
                            var fir = resources.FirstOrDefault(ri => ri.From > date);
                            DateTime firDate = fir != null ? fir.From : DateTime.MaxValue;
                            if (firDate < resourceEndDate) resourceEndDate = firDate;
                        }
                    }
                    // Example: the real list has only an item from day 20, and the standard item
                    // is open from day 0; a query at day 16 returns the standard value with the
                    // end date capped at day 20. The cap also applies when the standard map has
                    // nothing, before climbing.
                    if (resourceEndDate > next) resourceEndDate = next;
                }
                // last holds either the real hit or the standard fallback hit; if both missed, the
                // parent is examined with the narrowed end date.
                if (last != null) return last.Value;
                curDetail = curDetail.Parent;
            }
            // Reached when no level of the chain has an active item; resourceEndDate may still
            // have been lowered by upcoming starts seen on the way.
            return null;
        }

        /// <summary>
        /// Установливает нулевые назначенные ресурсы на определенную дату
        /// </summary>
        public void SetZeroAssignedResource(IDetail planProcessDetail, DateTime planProcessDate)
        {
            // Throws KeyNotFoundException when the part has no assigned resources. An Apply item with
            // the counter type's zero is added to every counter class at its sorted position by
            // From, after any existing items with the same From.
            foreach (var cur in ResourceAssigned[planProcessDetail])
            {
                // If every item starts after planProcessDate, nIndex is -1 and the zero is
                // inserted at the head of the list.
                int nIndex = cur.Value.FindLastIndex(it => it.From <= planProcessDate);
                cur.Value.Insert(nIndex + 1, new ResourceItem
                {
                    Value = cur.Key.ValueType.Zero,
                    From = planProcessDate,
                    Action = ResourceAction.Apply
                });
            }
        }

        /// <summary>
        /// Устанавливает величину пролонгации с момента планового начала определенного процесса
        /// </summary>
        public void AddProdlenie(IDetail detail, ICounterClass counterClass, ResourceKind vidResursa, DateTime date, IValue value)
        {
            List<ResourceItem> resourseAccounting;
            // Only the concrete-part maps can be extended; the indexers throw when the part or
            // counter class is absent.
            switch (vidResursa)
            {
                case ResourceKind.BeforeFirstRepair:
                    resourseAccounting = ResourceBeforeFirstRepair[detail][counterClass];
                    break;
                case ResourceKind.BetweenRepair:
                    resourseAccounting = ResourceBetweenRepair[detail][counterClass];
                    break;
                case ResourceKind.Assigned:
                    resourseAccounting = ResourceAssigned[detail][counterClass];
                    break;
                case ResourceKind.Guarantee:
                    resourseAccounting = ResourceGuarantee[detail][counterClass];
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // The strict < puts the new item before any existing items with the same From. Because
            // the lookup takes the last active match, an existing item with that From keeps
            // priority over this prolongation.
            int nIndex = resourseAccounting.FindLastIndex(it => it.From < date);
            // The item is left open (To is null), so it stays active from date onward until
            // CloseAllProlongation sets its end.
            resourseAccounting.Insert(nIndex + 1, new ResourceItem
            {
                Value = value,
                Action = ResourceAction.Prolongation,
                From = date
            });
        }

        /// <summary>
        /// Закрыть все пролонгации на текущую дату
        /// </summary>
        public void CloseAllProlongation(ResourceKind resourceKind, IDetail detail, DateTime date)
        {
            Dictionary<ICounterClass, List<ResourceItem>> resourseAccounting;
            switch (resourceKind)
            {
                case ResourceKind.BeforeFirstRepair:
                    resourseAccounting = ResourceBeforeFirstRepair[detail];
                    break;
                case ResourceKind.BetweenRepair:
                    resourseAccounting = ResourceBetweenRepair[detail];
                    break;
                case ResourceKind.Assigned:
                    resourseAccounting = ResourceAssigned[detail];
                    break;
                case ResourceKind.Guarantee:
                    resourseAccounting = ResourceGuarantee[detail];
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // Covers every counter class of the part for the chosen kind; only open prolongations
            // are touched, so ones already closed keep their earlier end.
            var items = resourseAccounting.Values.SelectMany(it => it).Where(it => it.Action == ResourceAction.Prolongation && !it.To.HasValue);
            foreach (var item in items)
            {
                // Since To is exclusive in the lookup, a prolongation closed at date is no longer
                // active on that date itself. Changing To does not alter the lists, so enumerating
                // the lazy query while doing so is allowed.
                item.To = date;
            }
        }

        /// <summary>
        /// Получить инорфмацию о классах учета
        /// </summary>
        public IEnumerable<ICounterClass> GetAllCounterClassesForDetail(IDetail detail)
        {
            List<ICounterClass> result;
            // Returns null, not an empty sequence, for a part with no entry.
            if (Counters.TryGetValue(detail, out result))
            {
                // The stored list itself is returned, so changes by the caller show up in this
                // context and in its clones.
                return result;
            }
            return null;
        }

        /// <summary>
        /// Добавляет отдельный план
        /// </summary>
        public void AddPlanProcessInformation(ISingleProcessInformation planInformation)
        {
            // The context passes itself, so the rule can change the resource maps of this
            // instance.
            planInformation.MainInformation.Rule.ModifyResources(this, planInformation);
        }

        #endregion

        public object Clone()
        {
            // Each of the eight resource maps is rebuilt down to new lists filled with the items'
            // own Clone results, so inserts on the copy do not reach the source lists. Part and
            // counter class keys are shared, and Counters gets a new dictionary that holds the
            // same list instances.
            return new ResourceManagerContext
            {
                Counters = new Dictionary<IDetail, List<ICounterClass>>(Counters),
                ResourceBetweenRepair =
                    ResourceBetweenRepair.ToDictionary(it => it.Key,
                                                       it =>
                                                       it.Value.ToDictionary(rit => rit.Key,
                                                                             rit =>
                                                                             rit.Value.Select(vrit => (ResourceItem)vrit.Clone()).ToList())),
                ResourceAssigned =
                    ResourceAssigned.ToDictionary(it => it.Key,
                                                  it =>
                                                  it.Value.ToDictionary(rit => rit.Key,
                                                                        rit =>
                                                                        rit.Value.Select(vrit => (ResourceItem)vrit.Clone()).ToList())),
                ResourceBeforeFirstRepair =
                    ResourceBeforeFirstRepair.ToDictionary(it => it.Key,
                                                           it =>
                                                           it.Value.ToDictionary(rit => rit.Key,
                                                                                 rit =>
                                                                                 rit.Value.Select(vrit => (ResourceItem)vrit.Clone()).ToList())),
                ResourceGuarantee =
                    ResourceGuarantee.ToDictionary(it => it.Key,
                                                   it =>
                                                   it.Value.ToDictionary(rit => rit.Key,
                                                                         rit =>
                                                                         rit.Value.Select(vrit => (ResourceItem)vrit.Clone()).ToList())),
                StandardResourceAssigned =
                    StandardResourceAssigned.ToDictionary(it => it.Key,
                                                          it =>
                                                          it.Value.ToDictionary(rit => rit.Key,
                                                                                rit =>
                                                                                rit.Value.Select(vrit => (ResourceItem)vrit.Clone()).ToList())),
                StandardResourceBeforeFirstRepair =
                    StandardResourceBeforeFirstRepair.ToDictionary(it => it.Key,
                                                                   it =>
                                                                   it.Value.ToDictionary(rit => rit.Key,
                                                                                         rit =>
                                                                                         rit.Value.
                                                                                             Select(vrit => (ResourceItem)vrit.Clone()).ToList())),
                StandardResourceBetweenRepair =
                    StandardResourceBetweenRepair.ToDictionary(it => it.Key,
                                                               it =>
                                                               it.Value.ToDictionary(rit => rit.Key,
                                                                                     rit =>
                                                                                     rit.Value.Select(
                                                                                         vrit => (ResourceItem)vrit.Clone()).ToList())),
                StandardResourceGuarantee =
                    StandardResourceGuarantee.ToDictionary(it => it.Key,
                                                           it =>
                                                           it.Value.ToDictionary(rit => rit.Key,
                                                                                 rit =>
                                                                                 rit.Value.Select(vrit => (ResourceItem)vrit.Clone()).ToList()))
            };
        }
    }
}
