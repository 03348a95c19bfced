using Dalritor.Core.Common;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb
{
    /// <summary>
    /// Field of a standard certificate. It holds data only and also keeps the database entity it
    /// was built from.
    /// </summary>
    internal class DeliverStandardWorkCertificateField : IStandardWorkCertificateField
    {
        /// <summary>
        /// УИД.
        /// </summary>
        public IUniqueIdentifier Uid { get; set; }

        /// <summary>
        /// Владелец.
        /// </summary>
        public IStandardWorkCertificate Owner { get; set; }

        /// <summary>
        /// Путь.
        /// </summary>
        public IStandardPlacement Path { get; set; }

        /// <summary>
        /// Формула.
        /// </summary>
        public string Formula { get; set; }

        /// <summary>
        /// Используется в выдаче справки.
        /// </summary>
        public bool UsedInCertificateDelivery { get; set; }

        /// <summary>
        /// Класс счетчика.
        /// </summary>
        public ICounterClass CounterClass { get; set; }

        /// <summary>
        /// Тип поля.
        /// </summary>
        public WorkCertificateFieldType FieldType { get; set; }

        /// <summary>
        /// Имя.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The database record this field was read from.
        /// </summary>
        public PoleTipovojSpravki Entity { get; set; }
    }
}
