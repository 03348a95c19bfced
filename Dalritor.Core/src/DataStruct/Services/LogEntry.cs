using Dalritor.Core.Common;
using Dalritor.ModelServices;

using System;

namespace Dalritor.Core.DataStruct.Services
{
    /// <summary> Запись журнала в БД
    /// </summary>
    public class LogEntry
    {
        /// <summary>Действие на сервере
        /// </summary>
        public LogAction Action { get; set; }

        /// <summary> Имя пользователя
        /// </summary>
        public string UserName { get; set; }


        /// <summary> UID пользователя, который осуществил действие
        /// </summary>
        public IUniqueIdentifier UserId { get; set; }


        /// <summary> Описание действия, выполняемого на сервере
        /// </summary>
        public string Description { get; set; }


        /// <summary> Дата\время действия
        /// </summary>
        public DateTime DateTime { get; set; }


        /// <summary> UID сущности, для которой выполняется действие, или null (неусловная задача, например)
        /// </summary>
        public string ObjectId { get; set; }
    }
}
