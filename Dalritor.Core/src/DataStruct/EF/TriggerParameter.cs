using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    /// <summary>
    /// Параметр триггера. Строки только добавляются: по ключу Type действует самая новая строка,
    /// удаление записывается строкой с IsDeleted.
    /// </summary>
    [Table("TriggerParameters")]
    public class TriggerParameter
    {
        [Key, Column(Order = 0)]
        public Guid TriggerUID { get; set; }

        public virtual TriggerDefinition Trigger { get; set; }

        [Key, Column(Order = 1), Required, StringLength(128)]
        public string Type { get; set; }

        [Key, Column(Order = 2, TypeName = "datetime2")]
        public DateTime ModifiedAt { get; set; }

        public string Value { get; set; }

        [StringLength(50)]
        public string ModifiedBy { get; set; }

        public bool IsDeleted { get; set; }

        /// <summary>теги</summary>
        [StringLength(400)]
        public string Tag { get; set; }
    }
}
