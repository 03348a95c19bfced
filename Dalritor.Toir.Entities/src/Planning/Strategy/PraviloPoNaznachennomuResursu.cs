using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Toir.Algorithms.Plan;
using Dalritor.Toir.Interfaces.Entity;
using NLog;

namespace Dalritor.Toir.Entities.Planning.Strategy
{
	/// <summary>
	/// Правило по назначенному ресурсу.
	/// </summary>
	public class PraviloPoNaznachennomuResursu: BazovayaStrategiyaPlanirovaniya
	{
		/// <summary>
		/// Ключ типа.
		/// </summary>
		public const string Type = "Pravilo_po_naznachennomu_resursu";
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="entityType">Тип.</param>
        /// <param name="entityManager">Менеджер сущностей.</param>
        public PraviloPoNaznachennomuResursu(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        /// <summary>
		/// Возвращает разработку от предыдущей даты.
		/// Предыдущая дата - это дата разработки для предыдущего правила для детали.
		/// </summary>
		/// <param name="previosProcessDate">Предыдущая дата.</param>
		/// <param name="planDischargeContext">Контекст на расчет разработки для детали.</param>
		/// <param name="detail">Деталь.</param>
		/// <param name="endDate">Дата окончания планирования.</param>
		/// <param name="resourceContext">Контекст для работы с распределением ресурса.</param>
		/// <param name="logger">Логгер.</param>
		/// <returns>Информация о процессе.</returns>
		public override ISingleProcessInformation GetNextPlanProcessInformation(DateTime previosProcessDate, IPlanDischargeContext planDischargeContext, IDetail detail, DateTime endDate, IResourceManagerContext resourceContext, ILogger logger)
        {
            var result = new List<PlanProcessInformation>();
            //если на предыдущую дату ресурс нулевой - разработка для детали пустая.
            var reqCounterClasses = resourceContext.GetAllCounterClassesForDetail(detail).ToList();
            foreach (var curCounterClass in reqCounterClasses)
            {
				var previosResourceAssigned =
					resourceContext.GetAssignedResource(previosProcessDate, curCounterClass, detail, out _);
				// A zero limit on any counter makes the whole detail yield nothing, not just that
				// counter. ModifyResources sets this zero once the work is planned.
				if (previosResourceAssigned != null && previosResourceAssigned.IsZero())
                    return null;
            }

            foreach (var curCounterClass in reqCounterClasses)
            {
                var resourceAssigned =
                    resourceContext.GetAssignedResource(previosProcessDate, curCounterClass, detail, out var resourceAssignedEndDate);
                // Counters with no discharge info on the previous date are skipped.
                if (planDischargeContext.GetDischargeForDetailOnDate(detail, previosProcessDate)
                        .TryGetValue(curCounterClass, out var startInfo))
                {
                    //Если назначенный ресурс меньше первоначального состояния, проверяем разработку с учетом процессов.
                    if (resourceAssigned != null && resourceAssigned.CompareTo(startInfo.TotalSne) < 0)
                    {
                        //Копируем начальное состояние, чтобы потом проверить условие на разработку по этой дате.
                        var checkingStartInfo = (CounterClassDischargeInfo) startInfo.Clone();
                        planDischargeContext.ApplyProcessesForDischarge(checkingStartInfo);
                        // This returns null for the whole detail and drops any counters already
                        // collected in result.
                        if (resourceAssigned.CompareTo(checkingStartInfo.TotalSne) < 0)
                        {
                            logger.Error(
                                $"Текущий ресурс {resourceAssigned.StringPresentation} уже меньше, чем наработка СНЭ {checkingStartInfo.TotalSne.StringPresentation} для детали {detail.Name}. Планирование по этой детали и этому счетчику производиться не будет. ");
                            return null;
                        }
                    }

                    // The forecast runs on a copy so that the discharge info held by the context
                    // stays unchanged.
                    var prognoz = (CounterClassDischargeInfo)startInfo.Clone();
                    // The forecast advances day by day and stops at the first date where the
                    // lambda returns false. Both resourceAssigned and resourceAssignedEndDate are
                    // captured and reassigned inside it, so afterwards they hold the limit for the
                    // last checked date, and the check below uses that limit. For example, with a
                    // limit of 1000 and a starting SNE of 800, the forecast stops on the first
                    // date where SNE reaches 1000. If endDate comes first with SNE at 950, nothing
                    // is added for this counter.
                    planDischargeContext.ModifyPlanDischargeOnDateUntilCondition(prognoz,
                        (info, date) =>
                        {
                            //Обновляем распределение для даты, если наступает новый разумный интервал
                            if (date >= resourceAssignedEndDate)
                            {
                                // The limit is re-read from the resource context once the date
                                // passes the end of the current allocation interval.
                                resourceAssigned = resourceContext.GetAssignedResource(date, curCounterClass, detail,
                                    out resourceAssignedEndDate);
                            }

                            //Результат строим до даты окончания планирования.
                            if (date > endDate)
                                return false;
                            //Если ресурс закончился, то текущее планируемое состояние является критическим.
                            if (resourceAssigned != null && resourceAssigned.IsZero())
                                return false;
                            //Если ресурс не назначен, то значит, что разработку можно продлевать бесконечно,
                            //и в настоящий момент это возможно.
                            if (resourceAssigned is null)
                                return true;
                            //Если назначен, то разработка не должна быть меньше, чем этот ресурс.
                            return info.TotalSne.CompareTo(resourceAssigned) < 0;
                        });



                    //По-умолчанию достижение ресурса не выполняем
					// Ресурс не бесконечный, не нулевой и разработка больше, чем ресурс - начинаем разработку
					if (resourceAssigned != null && !resourceAssigned.IsZero() &&
						prognoz.TotalSne.CompareTo(resourceAssigned) >= 0)
					{
						// A point is added only when the limit is finite, non-zero and actually
						// reached. Stopping because of endDate or a zero limit adds nothing.
						result.Add(new PlanProcessInformation
						{
							CounterClass = curCounterClass,
							Date = prognoz.DateTime,
							PlanDischargeSne = prognoz.TotalSne,
							PlanDischargeSneDelta = prognoz.IncrementSne,
							MainInformation = new PlanProcessInnerInformation()
							{
								Order = GetRuleOrder(),
								Rule = this,
								ToiRObject = detail,
								StandardProcess = this.StandardProcess
							}
						});
					}
                }
            }


            // This gives the earliest point across all counters, or null when no counter reaches
            // its limit before endDate.
            return result.Any() ? result.OrderBy(p=>p.Date).First() : null;
        }

        /// <summary>
        /// Возвращает номер правила в списке правил.
        /// </summary>
        /// <returns>Номер.</returns>
        public override int GetRuleOrder()
        {
            // This value is copied into Order for every process this rule produces.
            return 20000;
        }

        /// <summary>
        /// Возвращает процесс, который предшествует указанному процессу
        /// и принадлежит указанной стратегии.
        /// </summary>
        /// <param name="process">Процесс.</param>
        /// <param name="existingProcesses">Существующие процессы.</param>
        /// <param name="resourceContext">Контекст ресурсов.</param>
        /// <returns>Процесс.</returns>
        public override ISingleProcessInformation Matches(ISingleProcessInformation process, IEnumerable<ISingleProcessInformation> existingProcesses, IResourceManagerContext resourceContext)
        {
            // Only processes produced by this same rule instance are matched, by reference.
            if (!ReferenceEquals(process.MainInformation.Rule, this))
                return null;

            // This returns the first existing process of this rule for the same detail, or null.
            return existingProcesses
                .Where(it => ReferenceEquals(it.MainInformation.Rule, this) &&
                             ReferenceEquals(it.Detail, process.Detail)).ToList().FirstOrDefault();
        }


        /// <summary>
        /// Совместимые и приоритетные правила.
        /// </summary>
        public override RulePriorityAndCompatibility Prioritet => RulePriorityAndCompatibility.Utilization;

	    /// <summary>
	    /// Имена свойств класса.
	    /// </summary>
	    public class PropertyName: BazovayaStrategiyaPlanirovaniya.PropertyName
	    {
        }

        /// <summary>
        /// Как должен измениться контекст ресурсов, в случае, если данный процесс был найден и будет производиться в плане производства работ.
        /// </summary>
        /// <param name="manager">Ресурсный менеджер.</param>
        /// <param name="planProcess">Запланированный процесс.</param>
        public override void ModifyResources(IResourceManagerContext manager, ISingleProcessInformation planProcess)
        {
            manager.CloseAllProlongation(ResourceKind.BeforeFirstRepair, planProcess.Detail, planProcess.Date);
            manager.CloseAllProlongation(ResourceKind.BetweenRepair, planProcess.Detail, planProcess.Date);
            manager.CloseAllProlongation(ResourceKind.Assigned, planProcess.Detail, planProcess.Date);
            // Zeroing the limit at the process date makes later calls from that date return null
            // through the first loop.
            manager.SetZeroAssignedResource(planProcess.Detail, planProcess.Date);
        }
    }
}
