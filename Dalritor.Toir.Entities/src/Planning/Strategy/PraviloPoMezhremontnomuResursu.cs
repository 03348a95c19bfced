/*
 * Plans a repair or replacement of a detail when a counter's PPR total reaches its limit: the
 * resource before the first repair or the one between repairs. GetNextPlanProcessInformation tries
 * each counter class the resource context gives for the detail. For each, it advances a clone of
 * the discharge until the limit, the horizon or the assigned resource stops it, then returns the
 * earliest resulting process. Matches links a new process to a neighbouring one from this rule by
 * SNE. ModifyDischarge and ModifyResources update the detail's discharge and resources for a given
 * planned process.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Toir.Algorithms.Plan;
using Dalritor.Toir.Interfaces.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;

namespace Dalritor.Toir.Entities.Planning.Strategy
{
    /// <summary>
    /// Класс, описывающий стратегию планирования для деталей по межремонтного ресурса
    /// </summary>
    public class PraviloPoMezhremontnomuResursu : BazovayaStrategiyaPlanirovaniya
    {
        /// <summary>
        /// Тип сущности в базе данных
        /// </summary>
        public const string Type = "Pravilo_po_mezhremontnomu_resursu";

        public PraviloPoMezhremontnomuResursu(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        /// <summary>
        /// Поля класса 
        /// </summary>
        public new class PropertyName : BazovayaStrategiyaPlanirovaniya.PropertyName
        {
        }

        /// <summary>
        /// Получить Информацию для ближайшего планового обслуживания как он описано в стратегии
        /// </summary>
        /// <param name="previosProcessDate">Дата предыдущего обслуживания</param>
        /// <param name="planDischargeContext">Коллекция информации о прогрессе 
        /// обслуживания деталей по дням в рамках выполняемого планирования</param>
        /// <param name="detail">Деталь для которой произоводится планирование</param>
        /// <param name="endDate">Конечная дата планирования</param>
        /// <param name="resourceContext">Контекст с ресурсаи</param>
        /// <returns>Описание содержащее информацию о планируемом обслуживании</returns>
        public override ISingleProcessInformation GetNextPlanProcessInformation(DateTime previosProcessDate, IPlanDischargeContext planDischargeContext,
            IDetail detail, DateTime endDate, IResourceManagerContext resourceContext, ILogger logger)
        {
            // Repair processes are planned only for details without a parent, and replacement
            // processes only for details with one; any other class passes both checks.
            if (StandardProcess.Class == "Ремонт" && detail.Parent != null)
            {
                return null;
            }

            if (StandardProcess.Class == "Замена" && detail.Parent == null)
            {
                return null;
            }

            var processes = new List<PlanProcessInformation>();

            // Materialised once because the counters are walked twice.
            var counterClasses = resourceContext.GetAllCounterClassesForDetail(detail).ToList();

            // A zero assigned resource on any counter at the previous process date stops planning
            // for the whole detail before any counter is examined.
            foreach (var counterClass in counterClasses)
            {
                DateTime resourceEndDate;
                var resource = resourceContext.GetAssignedResource(previosProcessDate, counterClass, detail, out resourceEndDate);
                if (resource != null && resource.IsZero())
                {
                    return null;
                }
            }

            foreach (var counterClass in counterClasses)
            {
                DateTime assignedResourceEndDate;
                // The three resources are read at the previous process date, each with the date
                // its value stops being valid.
                var assignedResource = resourceContext.GetAssignedResource(previosProcessDate, counterClass, detail, out assignedResourceEndDate);

                DateTime beforeFirstRepairLaborEndDate;
                var beforeFirstRepairLabor = resourceContext.GetBeforeFirstRepairResource(previosProcessDate, counterClass, detail, out beforeFirstRepairLaborEndDate);

                DateTime betweenRepairsLaborEndDate;
                var betweenRepairsLabor = resourceContext.GetBetweenRepairsResource(previosProcessDate, counterClass, detail, out betweenRepairsLaborEndDate);

                // A counter with neither a before-first-repair nor a between-repairs resource has
                // no limit to plan against.
                if (beforeFirstRepairLabor == null && betweenRepairsLabor == null)
                {
                    continue;
                }

                CounterClassDischargeInfo dischargeInformation;
                if (!planDischargeContext.GetDischargeForDetailOnDate(detail, previosProcessDate).TryGetValue(counterClass, out dischargeInformation))
                {
                    continue;
                }

                // A PPR total different from SNE is taken as a sign that an earlier process
                // exists, so the between-repairs resource applies; when they are equal, the
                // before-first-repair resource is used if set.
                var isPrevProcessExists = !dischargeInformation.TotalPpr.Equals(dischargeInformation.TotalSne);

                DateTime resourceEndDate;

                IValue currentResource;
                if (!isPrevProcessExists)
                {
                    if (beforeFirstRepairLabor != null)
                    {
                        currentResource = beforeFirstRepairLabor;
                        resourceEndDate = beforeFirstRepairLaborEndDate;
                    }
                    else
                    {
                        currentResource = betweenRepairsLabor;
                        resourceEndDate = betweenRepairsLaborEndDate;
                    }
                }
                else
                {
                    currentResource = betweenRepairsLabor;
                    resourceEndDate = betweenRepairsLaborEndDate;
                }

                // A zero limit means this counter plans nothing.
                if (currentResource != null && currentResource.Equals(counterClass.ValueType.Zero))
                {
                    continue;
                }

                // When the PPR total is already past the limit, the check is repeated on a clone
                // after the context applies its processes; if it still fails, the counter is
                // logged and skipped.
                if (currentResource != null && currentResource.CompareTo(dischargeInformation.TotalPpr) < 0)
                {
                    var checkInfo = (CounterClassDischargeInfo)dischargeInformation.Clone();
                    planDischargeContext.ApplyProcessesForDischarge(checkInfo);
                    if (currentResource.CompareTo(checkInfo.TotalPpr) < 0)
                    {
                        logger.Error(string.Format("Текущий ресурс {0} уже меньше, чем ППР {1} для детали {2}. " +
                            "Планирование по этой детали и этому счетчику производиться не будет. ",
                            currentResource.StringPresentation, checkInfo.TotalPpr.StringPresentation, detail.Name));
                        continue;
                    }
                }

                // The callback reassigns assignedResource, currentResource and their end dates, so
                // the checks after the advance use the values in force where it stopped.
                var copyInfo = (CounterClassDischargeInfo)dischargeInformation.Clone();
                planDischargeContext.ModifyPlanDischargeOnDateUntilCondition(copyInfo, (info, date) =>
                {
                    if (date >= assignedResourceEndDate)
                    {
                        assignedResource = resourceContext.GetAssignedResource(date, counterClass, detail, out assignedResourceEndDate);
                    }

                    // When the limit's period ends, the next limit is read from the kind implied
                    // by isPrevProcessExists: between-repairs if true, otherwise
                    // before-first-repair, even when the start fell back to between-repairs.
                    if (date >= resourceEndDate)
                    {
                        currentResource = isPrevProcessExists ?
                            resourceContext.GetBetweenRepairsResource(date, counterClass, detail, out resourceEndDate) :
                            resourceContext.GetBeforeFirstRepairResource(date, counterClass, detail, out resourceEndDate);
                    }

                    if (date > endDate) return false;

                    if (assignedResource != null && assignedResource.IsZero()) return false;

                    if (assignedResource != null && info.TotalSne.CompareTo(assignedResource) >= 0) return false;

                    // With no limit in force, the advance goes on until the horizon or the
                    // assigned resource ends it.
                    if (currentResource == null) return true;

                    // Otherwise it stops once the PPR total reaches the limit.
                    return info.TotalPpr.CompareTo(currentResource) < 0;
                });

                if (assignedResource != null && assignedResource.IsZero())
                {
                    continue;
                }

                if (assignedResource != null && copyInfo.TotalSne.CompareTo(assignedResource) >= 0)
                {
                    continue;
                }

                // Only a stop at the limit yields a candidate; a stop at the horizon, or with no
                // limit, adds nothing for this counter.
                if (currentResource != null && copyInfo.TotalPpr.CompareTo(currentResource) >= 0)
                {
                    processes.Add(new PlanProcessInformation()
                    {
                        CounterClass = counterClass,
                        Date = copyInfo.DateTime,
                        PlanDischargeSne = copyInfo.TotalSne,
                        PlanDischargeSneDelta = copyInfo.IncrementSne,
                        MainInformation = new PlanProcessInnerInformation
                        {
                            Order = GetRuleOrder(),
                            Rule = this,
                            ToiRObject = detail,
                            StandardProcess = this.StandardProcess
                        }
                    });
                }
            }

            if (!processes.Any())
            {
                return null;
            }

            // The earliest candidate wins: if one counter reaches its limit on day 12 and another
            // on day 5, the day-5 process is returned.
            return processes.OrderBy(p => p.Date).First();
        }

        /// <summary>
        /// Получить порядок срабатывания планирования данного типа в правиле. 
        /// </summary>
        /// <returns></returns>
        public override int GetRuleOrder()
        {
            // A fixed order for every instance, unlike the step-based order of
            // PraviloPoKratnostiNarabotkiPpr.
            return 10000;
        }

        /// <summary>
        /// Определяет соответствие плановой работы заявленной стратегии. 
        /// И возвращает опорную дату для них 
        /// </summary>
        /// <param name="process">Плановая работа</param>
        /// <param name="existingProcesses">Плановая работы по детали</param>
        /// <returns>Опорная дата, к которой применяется данная стратегия относительно новой работы</returns>
        public override ISingleProcessInformation Matches(ISingleProcessInformation process, IEnumerable<ISingleProcessInformation> existingProcesses, IResourceManagerContext resourceContext)
        {
            if (process.MainInformation.Rule != this)
            {
                return null;
            }

            var existingProcessesList = existingProcesses.Where(it => it.MainInformation.Rule == this && it.Detail == process.Detail).ToList();

            // Counts this rule's processes for the detail whose SNE is below the new process's
            // SNE.
            var beforeCount = existingProcessesList.Count(it => it.PlanDischargeSne.CompareTo(process.PlanDischargeSne) < 0);
            if (beforeCount == 0)
            {
                // With no earlier process, the match is the earliest later one, or null when the
                // rule has none for the detail.
                return existingProcessesList.OrderBy((it) => it.PlanDischargeSne).FirstOrDefault();
            }

            // Treats the element at position beforeCount - 1 as the latest earlier process, which
            // needs existingProcesses to arrive in ascending SNE order.
            var beforeProcess = existingProcessesList[beforeCount - 1];

            DateTime resourceEndDate;
            // Between-repairs resource in force on the earlier process's date.
            var betweenRepairsLabor = resourceContext.GetBetweenRepairsResource(beforeProcess.Date, process.CounterClass, process.Detail, out resourceEndDate);

            // If the new process lies inside that interval it belongs to the earlier one. With SNE
            // 2000, a resource of 1500 and a new SNE of 3000, 3500 > 3000 returns the earlier
            // process; with a new SNE of 4000, the first process whose SNE is not below it is
            // returned instead.
            if (beforeProcess.PlanDischargeSne.Add(betweenRepairsLabor).CompareTo(process.PlanDischargeSne) > 0)
            {
                return beforeProcess;
            }
            return existingProcessesList.OrderBy((it) => it.PlanDischargeSne).Skip(beforeCount).FirstOrDefault();
        }

        /// <summary>
        /// Получить приоритет планового обслуживания
        /// </summary>
        public override RulePriorityAndCompatibility Prioritet
        {
            get { return RulePriorityAndCompatibility.Repair; }
        }

        /// <summary>
        /// Изменить наработку детали относительно данной стратегии
        /// </summary>
        /// <param name="dischargeInfo">Информация о наработке</param>
        /// <param name="planProcess">Плановая работа</param>
        /// <returns>true - если информация была мзменена, в противном случае false</returns>
        public override bool ModifyDischarge(CounterClassDischargeInfo dischargeInfo, ISingleProcessInformation planProcess)
        {
            // The base change is applied first; for a process on this very detail, the PPR total
            // is then dropped and a change is reported whatever the base returned.
            bool res = base.ModifyDischarge(dischargeInfo, planProcess);
            if (planProcess.Detail == dischargeInfo.Detail)
            {
                dischargeInfo.DropTotalPpr();
                return true;
            }
            return res;
        }

        /// <summary>
        /// Изменить информацию о ресурсах по правилу обслуживания после выполнения работы
        /// </summary>
        /// <param name="manager">Контекст ресурсов</param>
        /// <param name="planProcess">Плановая работа</param>
        public override void ModifyResources(IResourceManagerContext manager, ISingleProcessInformation planProcess)
        {
            // After a repair, every prolongation of both resource kinds for the detail is closed
            // from the process date.
            if (StandardProcess.Class == "Ремонт")
            {
                manager.CloseAllProlongation(ResourceKind.BeforeFirstRepair, planProcess.Detail, planProcess.Date);
                manager.CloseAllProlongation(ResourceKind.BetweenRepair, planProcess.Detail, planProcess.Date);
            }
            else if (StandardProcess.Class == "Замена")
            {
                // After a replacement, the assigned resource is set to zero from the process date;
                // GetNextPlanProcessInformation treats a zero assigned resource as a reason to
                // plan nothing further.
                manager.SetZeroAssignedResource(planProcess.Detail, planProcess.Date);
            }
        }
    }
}
