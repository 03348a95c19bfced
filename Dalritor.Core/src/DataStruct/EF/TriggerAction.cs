/*
 * Entity Framework mapping of a trigger's action, linked to its trigger through TriggerUID and
 * owning a set of parameter rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    /// <summary>
    /// Действие триггера. Удаление мягкое: заполняются DeletedAt и DeletedBy.
    /// </summary>
    [Table("TriggerActions")]
    public class TriggerAction
    {
        public TriggerAction()
        {
            // Starting with an empty set lets a new action take parameters without a null check.
            ParametersSet = new HashSet<TriggerActionParameter>();
        }

        /// <summary>
        /// The database does not generate the key, so set UID before adding.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid UID { get; set; }

        public Guid TriggerUID { get; set; }

        public virtual TriggerDefinition Trigger { get; set; }

        /// <summary>Имя типа действия, по которому фабрика создает его класс</summary>
        [Required]
        public string Type { get; set; }

        /// <summary>
        /// datetime2 keeps the full DateTime range and precision in SQL Server.
        /// </summary>
        [Column(TypeName = "datetime2")]
        public DateTime ModifiedAt { get; set; }

        [StringLength(50)]
        public string ModifiedBy { get; set; }

        /// <summary>
        /// A null value means the action is live.
        /// </summary>
        [Column(TypeName = "datetime2")]
        public DateTime? DeletedAt { get; set; }

        [StringLength(50)]
        public string DeletedBy { get; set; }

        /// <summary>теги</summary>
        [StringLength(400)]
        public string Tag { get; set; }

        public virtual ICollection<TriggerActionParameter> ParametersSet { get; set; }
    }
}
