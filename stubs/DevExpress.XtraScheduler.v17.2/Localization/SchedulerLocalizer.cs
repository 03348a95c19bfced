// Stand-in for DevExpress.XtraScheduler.Localization.SchedulerLocalizer (DevExpress 17.2, not served here):
// the scheduler's texts, in Russian like the program's own.
using System;

namespace DevExpress.XtraScheduler.Localization
{
    public static class SchedulerLocalizer
    {
        public static string GetString(SchedulerStringId id)
        {
            switch (id)
            {
                case SchedulerStringId.Resources_NoResources:
                    return "(Нет ресурсов)";
                default:
                    throw new ArgumentOutOfRangeException(nameof(id), id, null);
            }
        }
    }
}
