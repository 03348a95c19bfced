/*
 * Maps a row of ModelDefinition that holds the model's description, project, version numbers and
 * NeedPS flag. ModifiedAt alone is the key, so no two rows may share a timestamp.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    [Table("ModelDefinition")]
    public class ModelDefinition
    {
        [Required, StringLength(50)]
        public string ModifiedBy { get; set; }

        [Column(TypeName = "datetime2"), Required, Key]
        public DateTime ModifiedAt { get; set; }

        public string Description { get; set; }

        [StringLength(400)]
        public string Project { get; set; }

        public int MajorVersion { get; set; }

        public int MinorVersion { get; set; }

        public int Version { get; set; }

        [Required]
        public bool NeedPS { get; set; }
    }
}
