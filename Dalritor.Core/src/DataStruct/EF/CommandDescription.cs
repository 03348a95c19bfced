/*
 * Entity Framework mapping for a single command in the CommandDescriptionSet table, keyed by its
 * name. It carries display, hint and shortcut settings, and it links to at most one category, page
 * and path through the three navigation properties at the end.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    [Table("CommandDescriptionSet")]
    public class CommandDescription
    {
        [Key]
        [StringLength(100)]
        public string Name { get; set; }

        [StringLength(200)]
        public string DisplayName { get; set; }

        [Required]
        [StringLength(100)]
        public string IconName { get; set; }

        public bool? UseLargeIcon { get; set; }

        public bool? ShowLabel { get; set; }

        public short ButtonType { get; set; }

        [StringLength(50)]
        public string Shortcut { get; set; }

        [StringLength(100)]
        public string HintHeader { get; set; }

        /// <summary>
        /// Of the non-key strings, only HintDescription and IconName are required, and
        /// HintDescription has no length limit.
        /// </summary>
        [Required]
        public string HintDescription { get; set; }

        [StringLength(100)]
        public string HintImage { get; set; }

        [StringLength(200)]
        public string HintInfo { get; set; }

        public short? Order { get; set; }

        /// <summary>
        /// The lengths of these three names match the keys of CommandPath (200), CommandPageSet
        /// (100) and CommandCategorySet (100).
        /// </summary>
        [StringLength(200)]
        public string CommandPath_Name { get; set; }

        [StringLength(100)]
        public string CommandPage_Name { get; set; }

        [StringLength(100)]
        public string CommandCategory_Name { get; set; }

        public short Place { get; set; }

        public virtual CommandCategorySet CommandCategory { get; set; }

        public virtual CommandPageSet CommandPage { get; set; }

        public virtual CommandPath CommandPath { get; set; }
    }
}
