/*
 * Entity Framework mapping of the full-text index update queue table, keyed by Id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    /// <summary>
    /// Очередь обновлений полнотекстового индекса.
    /// </summary>
    [Table("SphinxIndexUpdates")]
    public class SphinxIndexUpdates
    {
        /// <summary>
        /// The database assigns the key on insert, so leave Id unset when adding a row.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
    }
}
