using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Interfaces.Manager
{
    /// <summary>
    /// Entry point for creating standard certificate fields.
    /// </summary>
    public interface IToirManager
    {              
        /// <summary>
        /// Создаёт новый стандартный сдаточный документ (в зависимости от категории создаваемого) с указанными полями
        /// </summary>
        IStandardWorkCertificateField CreateStandardCertificateField(
            IStandardWorkCertificate certificate, 
            ICounterClass counterClass, 
            WorkCertificateFieldType fieldType, 
            IStandardPlacement path, 
            string formula,
            bool usedInCertificateDelivery);
    }
}
