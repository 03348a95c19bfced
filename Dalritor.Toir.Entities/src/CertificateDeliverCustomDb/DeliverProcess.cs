/*
 * Represents a delivery process whose identifier is fixed at construction while its finish date
 * stays settable. It implements IProcess but does not provide the linked detail.
 */
using System;
using Dalritor.Core.Common;
using Dalritor.Toir.Interfaces.DeliverCertificate;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb
{
    /// <summary>Процесс передачи изделия</summary>
    public class DeliverProcess : IProcess
    {
        /// <summary>Идентификатор процесса</summary>
        private readonly IUniqueIdentifier _uid;

        /// <summary>Конструктор</summary>
        /// <param name="uid">Идентификатор процесса</param>
        public DeliverProcess(IUniqueIdentifier uid)
        {
            // The identifier is stored once and exposed read-only through Uid. Reading Detail
            // always throws NotSupportedException, so only Uid and EffectiveFinishDate can be read
            // from this type.
            _uid = uid;
        }

        /// <summary>Идентификатор процесса</summary>
        public IUniqueIdentifier Uid { get { return _uid; } }

        /// <summary>Дата передачи</summary>
        public DateTime? EffectiveFinishDate { get; set; }

        /// <summary>Деталь</summary>
        public IDetail Detail
        { get { throw new NotSupportedException(); } }
    }
}
