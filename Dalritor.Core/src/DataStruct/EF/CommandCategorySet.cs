/*
 * Entity Framework mapping for the CommandCategorySet table: each category is keyed by a name of
 * up to 100 characters and holds the command descriptions linked to it through their
 * CommandCategory navigation property.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    [Table("CommandCategorySet")]
    public class CommandCategorySet
    {
        public CommandCategorySet()
        {
            // The collection starts empty, so a new category can take descriptions without a null
            // check.
            CommandDescriptionSet = new HashSet<CommandDescription>();
        }

        [Key]
        [StringLength(100)]
        public string Name { get; set; }

        public bool GroupInContextMenu { get; set; }

        [StringLength(100)]
        public string IconName { get; set; }

        [StringLength(200)]
        public string Caption { get; set; }

        public int? Order { get; set; }

        public virtual ICollection<CommandDescription> CommandDescriptionSet { get; set; }
    }
}
