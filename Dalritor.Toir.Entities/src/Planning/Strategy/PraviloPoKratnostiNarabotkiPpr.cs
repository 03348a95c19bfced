/*
 * Plans maintenance of a detail each time its PPR total crosses a multiple of a configured step,
 * measured on one counter kind. GetNextPlanProcessInformation picks the next multiple above the
 * detail's PPR total at the previous process date. It then lets the plan discharge context advance
 * a cloned discharge until that multiple, the horizon or the assigned resource stops it. Matches
 * pairs a new process with an existing one of this rule in the same multiple window, counted from
 * the latest earlier process of PraviloPoMezhremontnomuResursu for the detail.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Algorithms.Plan;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Interfaces.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;

namespace Dalritor.Toir.Entities.Planning.Strategy
{
    /// <summary>
    /// Класс, описывающий стратегию планирования для деталей по кратности наработки ППР 
    /// </summary>
    public class PraviloPoKratnostiNarabotkiPpr : BazovayaStrategiyaPlanirovaniya
    {
        /// <summary>
        /// Тип сущности в базе данных
        /// </summary>
        public const string Type = "Pravilo_po_kratnosti_narabotki_PPR";

        public PraviloPoKratnostiNarabotkiPpr(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        /// <summary>
        /// Описатель для свойства "Кратность"
        /// </summary>
        public static IModelPropertyInfo KratnostjPropertyInfo { get; internal set; }

        /// <summary>
        /// Описатель для свойства "Вид_счетчика"
        /// </summary>
        public static IModelPropertyInfo Vid_schetchikaPropertyInfo { get; internal set; }

        /// <summary>
        /// Поля класса 
        /// </summary>
        public class PropertyName : BazovayaStrategiyaPlanirovaniya.PropertyName
        {
            /// <summary>
            /// Кратность
            /// </summary>
            public const string Kratnostj = "Kratnostj";
            /// <summary>
            /// Вид_счетчика
            /// </summary>
            public const string Vid_schetchika = "Vid_schetchika";
        }
        /// <summary>
        /// Кратность
        /// </summary>
        public decimal? Kratnostj
        {
            get { return this[KratnostjPropertyInfo] as decimal?; }
            set { this[KratnostjPropertyInfo] = value; }
        }
        /// <summary>
        /// Вид счетчика
        /// </summary>
        public SpravochnikVidovSchetchikov Vid_schetchika
        {
            get
            {
                // The getter yields null when the stored value is not a
                // SpravochnikVidovSchetchikov.
                return this[Vid_schetchikaPropertyInfo] as SpravochnikVidovSchetchikov;
            }

            set
            {
                this[Vid_schetchikaPropertyInfo] = value;
            }

        }

        /// <summary>
        /// Получить информацию для ближайшего планового обслуживания как он описано в стратегии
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
            DateTime assignedResourceEndDate;
            // Assigned resource at the previous process date; its end date tells the callback
            // below when to read it again.
            var resource = resourceContext.GetAssignedResource(previosProcessDate, Vid_schetchika, detail, out assignedResourceEndDate);

            // A zero assigned resource rules out any further maintenance of the detail.
            if (resource != null && resource.IsZero())
            {
                return null;
            }

            CounterClassDischargeInfo dischargeInformation;
            // No discharge data for this counter kind on that date leaves nothing to measure the
            // step against.
            if (!planDischargeContext.GetDischargeForDetailOnDate(detail, previosProcessDate).TryGetValue(Vid_schetchika, out dischargeInformation))
            {
                return null;
            }

            // The step is converted into the counter's value type so it can be multiplied and
            // compared with PPR totals.
            var kratnostj = Vid_schetchika.ValueType.Converter.Convert(Kratnostj);

            var x = 1;
            // Finds the smallest multiple strictly above the PPR total: with step 500 and TotalPpr
            // 1200 the loop ends at x = 3, and with TotalPpr exactly 1000 it also ends at x = 3,
            // so a multiple already reached is not planned again.
            while (kratnostj.Multiply(x).CompareTo(dischargeInformation.TotalPpr) <= 0)
            {
                x++;
            }

            var edge = kratnostj.Multiply(x);

            // The advance runs on a clone, not on the object the context returned.
            var copyInfo = (CounterClassDischargeInfo)dischargeInformation.Clone();
            // The advance continues while the callback returns true. When a resource period ends,
            // the callback also reassigns the captured resource and its end date, so the checks
            // after the call see the resource in force where the advance stopped.
            planDischargeContext.ModifyPlanDischargeOnDateUntilCondition(copyInfo, (info, date) =>
            {
                if (date >= assignedResourceEndDate)
                {
                    resource = resourceContext.GetAssignedResource(date, Vid_schetchika, detail, out assignedResourceEndDate);
                }
                
                if (date > endDate) return false;

                if (resource != null && resource.IsZero())
                {
                    return false;
                }

                // Stops once TotalSne reaches the assigned resource, and otherwise continues while
                // PPR is below the target multiple.
                if (resource != null && info.TotalSne.CompareTo(resource) >= 0)
                {
                    return false;
                }

                return info.TotalPpr.CompareTo(edge) < 0;
            });

            // The stop conditions are checked again to tell why the advance ended; only reaching
            // the multiple yields a process, and a stop at the horizon returns null.
            if (resource != null && resource.IsZero())
            {
                return null;
            }

            if (resource != null && copyInfo.TotalSne.CompareTo(resource) >= 0)
            {
                return null;
            }

            // The planned date and SNE values are those of the clone where the advance stopped.
            if (copyInfo.TotalPpr.CompareTo(edge) >= 0)
            {
                return new PlanProcessInformation
                {
                    CounterClass = Vid_schetchika,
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
                };
            }
            return null;
        }

        /// <summary>
        /// Получить порядок срабатывания планирования данного типа в правиле. 
        /// </summary>
        /// <returns></returns>
        public override int GetRuleOrder()
        {
            // Order is the step converted to int: a null step gives 0 and a fractional one is
            // rounded with halves to even, so 250.5 gives 250.
            return Convert.ToInt32(Kratnostj);
        }

        /// <summary>
        /// Определяет соответствие плановой работы заявленной стратегии. 
        /// И возвращает опорную дату для них 
        /// </summary>
        /// <param name="process">Плановая работа</param>
        /// <param name="existingProcesses">Плановая работы по детали</param>
        /// <param name="resourceContext">Контекст информации о ресурсах для правил</param>
        /// <returns>Опорная дата, к которой применяется данная стратегия относительно новой работы</returns>
        public override ISingleProcessInformation Matches(ISingleProcessInformation process, IEnumerable<ISingleProcessInformation> existingProcesses, IResourceManagerContext resourceContext)
        {
            if (process.MainInformation.Rule != this)
            {
                return null;
            }

            var existingProcessesList = existingProcesses.Where(it => it.MainInformation.Rule == this && it.Detail == process.Detail).ToList();
            // Latest repair-rule process for this detail with SNE below the new one; multiples are
            // counted again from its SNE.
            var prevRepair = existingProcesses
                .Where(it => it.MainInformation.Rule is PraviloPoMezhremontnomuResursu 
                    && it.Detail == process.Detail 
                    && it.PlanDischargeSne.CompareTo(process.PlanDischargeSne) < 0)
                .OrderByDescending(it => it.PlanDischargeSne)
                .FirstOrDefault();

            if (prevRepair != null)
            {
                // This rule's processes from before that repair belong to the previous count and
                // are dropped.
                existingProcessesList = existingProcessesList
                    .Where(it => it.PlanDischargeSne.CompareTo(prevRepair.PlanDischargeSne) > 0)
                    .ToList();
            }

            // Without such a repair the count starts at the counter's zero value.
            var offset = (prevRepair != null ? prevRepair.PlanDischargeSne : process.CounterClass.ValueType.Zero);
            var kratn = Vid_schetchika.ValueType.Converter.Convert(Kratnostj);

            var k = 1;
            // Window index of the new process: with offset 3000, step 500 and SNE 3700, k = 1
            // gives 3500 ≤ 3700 and k = 2 gives 4000 > 3700, so k = 2.
            while (offset.Add(kratn.Multiply(k)).CompareTo(process.PlanDischargeSne) <= 0)
            {
                k++;
            }

            foreach (var it in existingProcessesList)
            {
                var i = 1;
                // Each candidate gets the same kind of index, and the first candidate in the new
                // process's window is returned; if none matches, the result is null.
                while (offset.Add(kratn.Multiply(i)).CompareTo(it.PlanDischargeSne) <= 0)
                {
                    i++;
                }

                if (k == i)
                {
                    return it;
                }
            }  

            return null;
        }

        /// <summary>
        /// Получить приоритет планового обслуживания
        /// </summary>
        public override RulePriorityAndCompatibility Prioritet
        {
            get { return RulePriorityAndCompatibility.Maintenance; }
        }
    }
}
