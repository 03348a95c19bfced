/*
 * Entity Framework mapping of a report group row, holding its key and name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    /// <summary>
    /// Группа отчетов.
    /// </summary>
    [Table("ReportGroup")]
    public class ReportGroup
    {
        /// <summary>
        /// The database does not generate the key, so set UID before adding.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid UID { get; set; }

        public string GroupName { get; set; }
    }
}
