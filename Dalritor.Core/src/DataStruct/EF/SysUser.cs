using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    /// <summary>
    /// Строка таблицы пользователей системы (для запросов через DboContext).
    /// </summary>
    [Table("SysUser")]
    public class SysUser
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid UID { get; set; }

        /// <summary>Имя типа сущности</summary>
        public string EntityTypeName { get; set; }

        public string Name { get; set; }

        public string UserName { get; set; }
    }
}
