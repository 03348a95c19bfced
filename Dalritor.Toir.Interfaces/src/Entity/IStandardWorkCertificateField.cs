using Dalritor.Core.Common;

namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Нормативное поле формуляра (а часть данных - это нормативные данные - т.е. о самом формуляре, должно быть скрытым от пользователя)
    /// </summary>
    public interface IStandardWorkCertificateField : IUniqueIdentifiable
    {
        /// <summary>
        /// Формуляр
        /// </summary>
        IStandardWorkCertificate Owner { get; }

        /// <summary>
        /// Путь
        /// </summary>
        IStandardPlacement Path { get; }

        /// <summary>
        /// Формула для расчета значения формуляра
        /// </summary>
        string Formula { get; }

        /// <summary>
        /// Использовать для перерасчета ресурсов и наработки при создании формуляра
        /// </summary>
        bool UsedInCertificateDelivery { get; }

        /// <summary>
        /// Тип счетчика
        /// </summary>
        ICounterClass CounterClass { get; }

        /// <summary>
        /// Which accumulated total the field feeds.
        /// </summary>
        WorkCertificateFieldType FieldType { get; }

        string Name { get; }
    }    
}
