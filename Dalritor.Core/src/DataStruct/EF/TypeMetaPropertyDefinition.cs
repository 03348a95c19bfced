using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    /// <summary>
    /// Значение метасвойства типа. Строки только добавляются: по типу и имени действует самая
    /// новая строка, удаление записывается строкой с IsDeleted.
    /// </summary>
    [Table("TypeMetaPropertyDefinitions")]
    public class TypeMetaPropertyDefinition
    {
        [Key, Column(Order = 0), Required, StringLength(100)]
        public string Name { get; set; }

        [Key, Column(Order = 1, TypeName = "datetime2")]
        public DateTime ModifiedAt { get; set; }

        [Key, Column(Order = 2)]
        public int EntityTypeId { get; set; }

        public virtual EntityTypeDefinition EntityType { get; set; }

        public string Value { get; set; }

        [StringLength(50)]
        public string ModifiedBy { get; set; }

        public bool IsDeleted { get; set; }

        /// <summary>теги</summary>
        [StringLength(400)]
        public string Tag { get; set; }
    }
}
