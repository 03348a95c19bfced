/*
 * Decides whether a resource record is in effect right now by checking its date interval and
 * looking for a newer record of the same kind that has already replaced it.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Toir.Interfaces.Entity
{
    public static class ResourceHelper
    {
        /// <summary>
        /// Определяется по проверке дат, проверке «хвоста» ресурсов детали (фильтруется по StandardDetail)
        /// </summary>
        public static bool IsActual(this IResourceWithMethods resource, IEnumerable<IResourceWithMethods> resourcesOfDetail)
        {
            // Uses local current time and reads the clock on each call, so the same record can
            // change from actual to not actual as time passes.
            var dt = System.DateTime.Now;

            // An installed detail takes precedence: its own GetResources list is searched,
            // matching on ResourceKind only, and resourcesOfDetail is ignored in this branch.
            if (resource.Detail != null)
            {                
                var dateFrom = resource.DateFrom;
                var dateTo = resource.DateTo;

                // проверка начальной даты
                if (dateFrom > dt)
                    return false;

                // проверка конечной даты
                if (dateTo.HasValue && dateTo.Value < dt)
                    return false;

                // проверка хвоста истории
                var tail = resource.Detail.GetResources()
                    .Any(res => res.ResourceKind == resource.ResourceKind &&
                                res.DateFrom > resource.DateFrom &&
                                res.DateFrom <= dt &&
                                (!res.DateTo.HasValue || res.DateTo.Value > dt));
            
                // Example: this record starts on day 1 and another of the same kind starts on day
                // 10 with no DateTo, so from day 10 on this one is no longer actual.
                if (tail)
                    return false;
            }
            else if (resource.StandardDetail != null)
            {
                // Records tied only to a standard detail are searched in resourcesOfDetail,
                // matching kind, counter class and standard detail by reference; a null list makes
                // Any throw ArgumentNullException.
                var dateFrom = resource.DateFrom;
                var dateTo = resource.DateTo;
             
                // проверка начальной даты                
                if (dateFrom > dt)
                    return false;

                // проверка конечной даты
                if (dateTo.HasValue && dateTo.Value < dt)
                    return false;

                // проверка хвоста истории
                var tail = resourcesOfDetail
                    .Any(res => res.ResourceKind == resource.ResourceKind &&
                                res.CounterClass == resource.CounterClass &&
                                res.StandardDetail == resource.StandardDetail &&                                
                                res.DateFrom > resource.DateFrom &&
                                res.DateFrom <= dt &&
                                (!res.DateTo.HasValue || res.DateTo.Value > dt));

                if (tail)
                    return false;
            }

            // Also reached when neither Detail nor StandardDetail is set, so such a record always
            // counts as actual.
            return true;
        }

    }
}
