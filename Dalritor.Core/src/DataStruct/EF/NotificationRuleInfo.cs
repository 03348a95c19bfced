/*
 * Maps a row of NotificationRules: a rule for one entity type with expressions for addresses,
 * condition, subject and body, an optional body report, schedule text and an e-mail flag. The key
 * is UID plus ModifiedAt, so one rule UID can have several timestamped rows.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    [Table("NotificationRules")]
    public class NotificationRuleInfo
    {
        [Key, Required, Column(Order = 0)]
        public Guid UID { get; set; }

        [StringLength(200), Required]
        public string Name { get; set; }

        public string Description { get; set; }

        [StringLength(1000), Required]
        public string AddressExpression { get; set; }

        public virtual EntityTypeDefinition DataType { get; set; }

        /// <summary>
        /// Required foreign key in column DataType_Id; DboContext maps it with no inverse
        /// collection, and as a required link it cascades when the type is deleted.
        /// </summary>
        [Required, Column("DataType_Id")]
        public virtual int DataTypeId { get; set; }

        [Required]
        public bool EnabledForAllChildTypes { get; set; }

        [StringLength(1000)]
        public string ChildTypes { get; set; }

        [Required]
        public bool Enabled { get; set; }

        public string ConditionExpression { get; set; }

        [Required]
        public bool SendEmail { get; set; }

        [StringLength(1000)]
        public string SchedulerInfo { get; set; }

        [Required]
        public string SubjectExpression { get; set; }

        public string BodyExpression { get; set; }

        /// <summary>
        /// Stored in column BodyReport_UID. It has no navigation or fluent mapping, so EF enforces
        /// no relationship for it.
        /// </summary>
        [Column("BodyReport_UID")]
        public virtual Guid? BodyReportUID { get; set; }

        public string ReportParameters { get; set; }

        public Int32? Color { get; set; }

        [StringLength(50)]
        public string CreatedBy { get; set; }

        [Column(TypeName = "datetime2")]
        public DateTime CreatedAt { get; set; }

        [StringLength(50)]
        public string ModifiedBy { get; set; }

        [Key, Required, Column(TypeName = "datetime2", Order = 1)]
        public DateTime ModifiedAt { get; set; }

        public bool IsDeleted { get; set; }
        /// <summary> Тег </summary>
        [StringLength(400)]
        public string Tag { get; set; }
    }
}
