/*
 * Result row for report file searches. It pairs the creating user, group, file and report entities
 * with their display strings, the creation time and the IsThisUser flag.
 */
using System;
using Dalritor.Core.DataStruct.EF;

namespace Dalritor.ExpressReport
{
    public class ReportFileData
    {
        public SysUser CreatedByUser { get; set; }
        public string CreatedByUserName { get; set; }

        public DateTime? CreatedAt { get; set; }
        public ReportGroup Group { get; set; }
        public string GroupName { get; set; }
        public FileTableData File { get; set; }
        public string AttachmentName { get; set; }
        public string TemplateName { get; set; }
        public ReportFile Report { get; set; }
        public bool IsThisUser { get; set; }
    }
}
