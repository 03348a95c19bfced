using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    /// <summary>Формы для свойств</summary>
    public class EditorForms
    {
        /// <summary>Идентификатор записи формы</summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None), Column(Order = 0)]
        public Guid UID { get; set; }

        /// <summary>Тип, к которому применяется форма</summary>
        public int EntityTypeId { get; set; }

        /// <summary>Строковое представление формы</summary>
        [Required]
        public string EditorFormString { get; set; }

        /// <summary>Кем модифицирована запись</summary>
        [Required, StringLength(50)]
        public string ModifiedBy { get; set; }

        /// <summary>Когда модифицирована последний раз</summary>
        [Key, Column(TypeName = "datetime2", Order = 1), Required]
        public DateTime ModifiedAt { get; set; }

        /// <summary>Запись удалена</summary>
        [DefaultValue(false)]
        public bool IsDeleted { get; set; }
        /// <summary>теги</summary>
        [StringLength(400)]
        public string Tag { get; set; }
    }
}
