using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    /// <summary>
    /// Строка таблицы ролей (для запросов через DboContext).
    /// </summary>
    [Table("SecurityRole")]
    public class SecurityRole
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid UID { get; set; }

        /// <summary>Имя типа сущности</summary>
        public string EntityTypeName { get; set; }
    }
}
