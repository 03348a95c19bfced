using System;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.Models
{
    /// <summary>
    /// Ресурс с интервалом дат, в котором он действует (дата окончания не входит в интервал; null - бессрочно).
    /// </summary>
    public class ResourceWithDateInterval : IResourceWithDateInterval
    {
        public ResourceWithDateInterval(IResourceWithMethods resource, DateTime startDate, DateTime? finishDate)
        {
            Resource = resource;
            StartDate = startDate;
            FinishDate = finishDate;
        }

        public IResourceWithMethods Resource { get; }

        public DateTime StartDate { get; }

        public DateTime? FinishDate { get; }
    }
}
