using Dalritor.Core.Common;

namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Поле формуляра
    /// </summary>   
    public interface IWorkCertificateField : IUniqueIdentifiable
    {
        /// <summary>
        /// Нормативное поле
        /// </summary>
        IStandardWorkCertificateField StandardField { get; }

        /// <summary>
        /// Сдаточная работа
        /// </summary>
        IFlight Flight { get; }

        /// <summary>
        /// Значение ввода формуляра
        /// </summary>
        IValue Value { get; }
    }
}
