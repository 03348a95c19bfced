/*
 * Entity Framework mapping for the CommandPageSet table: each page is keyed by a name of up to 100
 * characters and holds the command descriptions linked to it through their CommandPage navigation
 * property.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    [Table("CommandPageSet")]
    public class CommandPageSet
    {
        public CommandPageSet()
        {
            // The collection starts empty, so a new page can take descriptions without a null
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
