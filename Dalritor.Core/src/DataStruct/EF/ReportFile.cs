using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    /// <summary>
    /// Документ, сформированный по шаблону отчета; сам файл лежит в таблице файлов.
    /// </summary>
    [Table("ReportFile")]
    public class ReportFile
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid UID { get; set; }

        /// <summary>UID шаблона отчета</summary>
        public Guid TemplateID { get; set; }

        [Column("Attachment_Id")]
        public int? AttachmentId { get; set; }

        [ForeignKey("AttachmentId")]
        public virtual FileTableData Attachment { get; set; }

        [Column(TypeName = "datetime2")]
        public DateTime? CreatedAt { get; set; }

        [StringLength(50)]
        public string CreatedBy { get; set; }
    }
}
