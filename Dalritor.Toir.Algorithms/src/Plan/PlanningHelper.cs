/*
 * Asks each rule in turn for its next process on one detail and returns only the earliest ones.
 * Each candidate a rule returns is registered with the discharge context, without modifying the
 * discharge flow, and with the resource context before the next rule runs. Returns null when no
 * rule finds anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Plan
{
    public static class PlanningHelper
    {
        public static List<ISingleProcessInformation> GetNextPlanProcessInformation(this IEnumerable<IPlanningStrategy> rules, 
            DateTime startDate, 
            IPlanDischargeContext planDischarge, 
            IDetail detail, 
            DateTime endDate, 
            IResourceManagerContext resourceManager,
            ILogger logger)
        {
            var eDate = endDate;
            var toReturn = new List<ISingleProcessInformation>();
            foreach (var strategy in rules)
            {
                logger.Trace(string.Format("Обработка объекта: {0}; поиск процессов от даты {1} по правилу {2}", detail.Name, startDate, strategy));
                var next = strategy.GetNextPlanProcessInformation(startDate, planDischarge, detail, eDate, resourceManager, logger);
                if (next != null)
                {
                    logger.Trace(string.Format("Обработка объекта: {0}; найден процесс {1} на дату {2} при наработке {3} по счетчику {4}", 
                        detail.Name, next.MainInformation.StandardProcess, next.Date, next.PlanDischargeSne, next.CounterClass));
                    toReturn.Add(next);
                    planDischarge.AddPlanProcessInformation(next, false);
                    resourceManager.AddPlanProcessInformation(next);
                    // Each hit narrows the end date for the rules after it. Rules already run are
                    // not searched again with the narrower date.
                    if (eDate > next.Date)
                    {
                        eDate = next.Date;
                    }
                }
            }
            // Keeps every candidate sharing the earliest date. For example, dates 10, 10 and 12
            // return the two dated 10.
            return toReturn.Any() ? toReturn.OrderBy(p => p.Date).GroupBy(p => p.Date).First().ToList() : null;
        }
    }
}
