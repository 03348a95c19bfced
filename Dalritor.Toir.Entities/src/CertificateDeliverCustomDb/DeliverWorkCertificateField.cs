using Dalritor.Core.Common;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb
{
    /// <summary>
    /// Field of an actual certificate tied to one flight. It holds data only and also keeps the
    /// database entity.
    /// </summary>
    internal class DeliverWorkCertificateField : IWorkCertificateField
    {
        /// <summary>
        /// Идентификатор.
        /// </summary>
        public IUniqueIdentifier Uid { get; set; }

        /// <summary>
        /// Ссылка на идентификатор стандартного поля справки.
        /// </summary>
        public IStandardWorkCertificateField StandardField { get; set; }

        /// <summary>
        /// Ссылка на идентификатор записи о налёте.
        /// </summary>
        public IFlight Flight { get; set; }

        /// <summary>
        /// Значение.
        /// </summary>
        public IValue Value { get; set; }

        /// <summary>
        /// Сущность поля реализованной справки.
        /// </summary>
        public PoleRealjnojSpravki Entity { get; set; }
    }
}
