/*
 * Maps one trigger row for Entity Framework, with its parameters and actions loaded as navigation
 * collections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    /// <summary>
    /// Триггер типа сущности. Удаление мягкое: заполняются DeletedAt и DeletedBy.
    /// </summary>
    [Table("TriggerDefinitions")]
    public class TriggerDefinition
    {
        /// <summary>
        /// Both collections start empty, so parameters and actions can be added to a new trigger
        /// before it is saved.
        /// </summary>
        public TriggerDefinition()
        {
            ParametersSet = new HashSet<TriggerParameter>();
            ActionsSet = new HashSet<TriggerAction>();
        }

        /// <summary>
        /// With DatabaseGeneratedOption.None the database assigns no key, so UID must be set before
        /// insert.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid UID { get; set; }

        /// <summary>Имя типа сущности, к которому относится триггер</summary>
        [Required, StringLength(100)]
        public string EntityTypeName { get; set; }

        /// <summary>Имя типа триггера, по которому фабрика создает его класс</summary>
        [Required]
        public string Type { get; set; }

        [Column(TypeName = "datetime2")]
        public DateTime ModifiedAt { get; set; }

        [StringLength(50)]
        public string ModifiedBy { get; set; }

        /// <summary>
        /// Null while the trigger is in force; a deleted trigger keeps its row with this date set.
        /// </summary>
        [Column(TypeName = "datetime2")]
        public DateTime? DeletedAt { get; set; }

        [StringLength(50)]
        public string DeletedBy { get; set; }

        /// <summary>теги</summary>
        [StringLength(400)]
        public string Tag { get; set; }

        public virtual ICollection<TriggerParameter> ParametersSet { get; set; }

        public virtual ICollection<TriggerAction> ActionsSet { get; set; }
    }
}
