/*
 * Maps a row of the Icon table: a database-generated integer key, an optional name of up to 1000
 * characters, the required Icon16 bytes and optional audit fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    [Table("Icon")]
    public class EntityIconData
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity), Required]
        public int Id { get; set; }

        [StringLength(1000)]
        public string Name { get; set; }

        [Required]
        public byte[] Icon16 { get; set; }

        [StringLength(50)]
        public string CreatedBy { get; set; }

        /// <summary>
        /// The datetime2 type covers the full DateTime range, which plain datetime does not.
        /// </summary>
        [Column(TypeName = "datetime2")]
        public DateTime? CreatedAt { get; set; }

        [StringLength(50)]
        public string ModifiedBy { get; set; }

        [Column(TypeName = "datetime2")]
        public DateTime? ModifiedAt { get; set; }
    }
}
