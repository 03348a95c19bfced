/*
 * Carries criteria for selecting generated reports: creator names, a creation time range, a count,
 * a text to search for and a template id. CreatedBy starts as an empty list, and the other
 * criteria start null.
 */
using System;
using System.Collections.Generic;

namespace Dalritor.ExpressReport
{
    public class GeneratedReportFilter
    {
        public List<string> CreatedBy { get; set; }
        public DateTime? CreatedAtFrom { get; set; }
        public DateTime? CreatedAtTill { get; set; }
        public int? Count { get; set; }
        public string Contains { get; set; }
        public Guid? TemplateUid { get; set; }

        public GeneratedReportFilter()
        {
            CreatedBy = new List<string>();
        }
    }
}
