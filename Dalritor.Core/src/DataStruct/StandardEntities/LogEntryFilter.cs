/*
 * Holds search criteria for log entries: a date range, users, description text, an action, an
 * object, and paging.
 */
using System;
using Dalritor.ModelServices;

namespace Dalritor.Core.DataStruct.StandardEntities
{
    public class LogEntryFilter
    {
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public SysUser[] Users { get; set; }
        public string Description { get; set; }
        public LogAction? LogAction { get; set; }
        public object Object;
        public int PageIndex { get; set; }
        /// <summary>
        /// Maximum count defaults to 50.
        /// </summary>
        public int MaxCount = 50;
    }
}
