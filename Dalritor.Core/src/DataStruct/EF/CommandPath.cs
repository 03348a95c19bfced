/*
 * Entity Framework mapping for the CommandPathSet table, keyed by a name of up to 200 characters.
 * Unlike categories and pages it has no GroupInContextMenu flag.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    [Table("CommandPathSet")]
    public class CommandPath
    {
        public CommandPath()
        {
            // The collection starts empty, so a new path can take descriptions without a null
            // check.
            CommandDescriptionSet = new HashSet<CommandDescription>();
        }

        [Key]
        [StringLength(200)]
        public string Name { get; set; }

        [StringLength(200)]
        public string Caption { get; set; }

        [StringLength(100)]
        public string IconName { get; set; }

        public int? Order { get; set; }

        public virtual ICollection<CommandDescription> CommandDescriptionSet { get; set; }
    }
}
