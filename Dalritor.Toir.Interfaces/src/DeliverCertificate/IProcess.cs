using System;
using Dalritor.Core.Common;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Interfaces.DeliverCertificate
{
    /// <summary>
    /// Процесс по узлу, имеет дату окончания
    /// </summary>
    public interface IProcess: IUniqueIdentifiable
    {
        /// <summary>
        /// Дата окончания процесса. Для процесса общего назначения - дата его перевода в статус "Исполнен" или null, если процесс не завершен.
        /// Для ремонта - дата подписания исполнительства, или дата окончания всех процессов в ремонте, если в ремонте не назначен процесс "Подготовка исполнительской документации"
        /// </summary>
        DateTime? EffectiveFinishDate { get; }

        /// <summary>
        /// Detail the process runs on.
        /// </summary>
        IDetail Detail { get; }
    }

}
