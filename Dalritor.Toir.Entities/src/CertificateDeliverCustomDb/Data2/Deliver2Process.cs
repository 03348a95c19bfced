using System;
using Dalritor.Core.Common;
using Dalritor.Toir.Interfaces.DeliverCertificate;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb.Data2
{
    /// <summary>Процесс передачи (новый тип)</summary>
    internal class Deliver2Process : IProcess
    {
        /// <summary>Идентификатор процесса</summary>
        public IUniqueIdentifier Uid { get; set; }

        /// <summary>Дата передачи</summary>
        public DateTime? EffectiveFinishDate { get; set; }

        /// <summary>Деталь</summary>
        public IDetail Detail { get; set; }
    }
}
