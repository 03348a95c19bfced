/*
 * Maps a row of ListViewSettings that stores a list-view layout string for one entity type. The
 * key is composite, UID plus ModifiedAt, so the same UID can appear in several rows that differ
 * only by their timestamp.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    [Table("ListViewSettings")]
    public class ListViewSettingsInfo
    {
        public ListViewSettingsInfo()
        {
        }

        /// <summary>
        /// Column Order 0 and 1 on the two key parts fix the composite key order that EF6 requires
        /// whenever more than one property carries Key.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None), Column(Order = 0)]
        public Guid UID { get; set; }

        /// <summary>
        /// Required foreign key to EntityTypes, as configured in DboContext; deleting the type
        /// cascades to these rows.
        /// </summary>
        public int EntityTypeId { get; set; }

        [Required, StringLength(1000)]
        public string Name { get; set; }

        [Required, StringLength(1000)]
        public string Caption { get; set; }

        public bool IsDefault { get; set; }

        public bool IsActive { get; set; }

        [Required]
        public string ListViewString { get; set; }

        [Required, StringLength(50)]
        public string ModifiedBy { get; set; }

        /// <summary> Время создания</summary>
        [Key, Required, Column(Order = 1, TypeName = "datetime2")]
        public DateTime ModifiedAt { get; set; }

        /// <summary>
        /// Запись была удалена
        /// </summary>
        [DefaultValue(false)]
        public bool IsDeleted { get; set; }
        /// <summary>Тип</summary>
        public virtual EntityTypeDefinition EntityType { get; set; }

        /// <summary>теги</summary>
        [StringLength(400)]
        public string Tag { get; set; }
        /// <summary>Признак того, что настройка используется для всех дочерних типов</summary>
        [DefaultValue(false), Required] public bool UsedForAllChildTypes { get; set; }

        /// <summary>Типы, для которых применяется настройка представления</summary>
        [StringLength(8000)] public string ChildTypes { get; set; }

    }
}
