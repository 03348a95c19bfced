/*
 * Maps a row of NotificationQueue: a subject, a body given as text or as an optional file, a
 * required recipient string, the producing rule's id and an enum kind.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalritor.Core.DataStruct.EF;

namespace Dalritor.Core.DataStruct.EF
{
    [Table("NotificationQueue")]
    public class NotificationQueueElement
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity), Required]
        public int Id { get; set; }

        public string Subject { get; set; }

        public string BodyString { get; set; }

        public virtual FileTableData BodyFile { get; set; }

        /// <summary>
        /// Stored in column BodyFile_Id; null when no body file is attached.
        /// </summary>
        [Column("BodyFile_Id")]
        public int? BodyFileId { get; set; }

        [Required]
        public string Users { get; set; }

        [Required]
        public Guid RuleId { get; set; }

        [StringLength(50)]
        public string Entity { get; set; }

        [Column(TypeName = "datetime2"), Required]
        public DateTime CreatedAt { get; set; }

        [Display(Name = "Kind"), DefaultValue(NotificationKind.Common)]
        public NotificationKind Kind { get; set; }
    }
}
