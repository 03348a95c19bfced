using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    /// <summary>
    /// Версия шаблона отчета. По одному UID хранится по строке на каждую версию: действует самая
    /// новая по ModifiedAt, удаление записывается версией с IsDeleted.
    /// </summary>
    [Table("Report")]
    public class Report
    {
        [Key, Column(Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid UID { get; set; }

        [Key, Column(Order = 1, TypeName = "datetime2")]
        public DateTime ModifiedAt { get; set; }

        [Required, StringLength(50)]
        public string ModifiedBy { get; set; }

        public string Name { get; set; }

        /// <summary>Группа отчетов</summary>
        public Guid GroupID { get; set; }

        public bool IsDeleted { get; set; }

        /// <summary>теги</summary>
        [StringLength(400)]
        public string Tag { get; set; }
    }
}
