using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalritor.Core.DataStruct.EF;

namespace Dalritor.Core.DataStruct.EF
{
    /// <summary>
    /// Records which entity a notification rule has already processed. Only the entity's Guid and
    /// type name are stored, with no foreign keys.
    /// </summary>
    public class EntityNotificationQueueElement
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity), Required]
        /// <summary>
        /// Идентификатор записи
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Id правила
        /// </summary>
        [Required]
        public Guid RuleId { get; set; }

        /// <summary>
        /// Entity is a Guid identifier, unlike NotificationQueueElement.Entity, which is a string
        /// of up to 50 characters.
        /// </summary>
        [Required]
        /// <summary>
        /// Сущность обработанная правилом
        /// </summary>
        public Guid Entity { get; set; }
        /// <summary>
        /// Тип сущности обработанной правилом
        /// </summary>
        [Required, StringLength(100)]
        public string EntityTypeName { get; set; }

        /// <summary>
        /// Когда создана
        /// </summary>
        [Column(TypeName = "datetime2"), Required]
        public DateTime CreatedAt { get; set; }
    }
}
