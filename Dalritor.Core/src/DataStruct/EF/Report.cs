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

        /// <summary>Параметры отчета (XML списка ExpressReportParameter)</summary>
        [Column(TypeName = "xml")]
        public string Parameters { get; set; }

        /// <summary>Источники данных (XML списка ExpressReportDataSource)</summary>
        [Column(TypeName = "xml")]
        public string DataSources { get; set; }

        /// <summary>Связи между таблицами (XML списка ExpressReportDataRelation)</summary>
        [Column(TypeName = "xml")]
        public string DataRelations { get; set; }

        /// <summary>Макет отчета</summary>
        public string ReportLayout { get; set; }

        /// <summary>Своя форма ввода параметров</summary>
        public string CustomParametersFormWpf { get; set; }

        public bool UseCustomParametersForm { get; set; }

        public bool CallFromObject { get; set; }

        public bool CallFromMenu { get; set; }

        public bool PreviewOnGeneration { get; set; }

        /// <summary>Имя документа (выражение)</summary>
        public string DocumentName { get; set; }

        public int IconId { get; set; }
    }
}
