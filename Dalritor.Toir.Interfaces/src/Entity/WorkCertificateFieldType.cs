namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Типы полей формуляра
    /// </summary>
    public enum WorkCertificateFieldType
    {
        /// <summary>
        /// Наращение
        /// </summary>
        Increment = 0,

        /// <summary>
        /// Суммарная СНЭ
        /// </summary>
        TotalSne = 1,

        /// <summary>
        /// Суммарная ППР
        /// </summary>
        TotalPpr = 2,

        /// <summary>
        /// Суммарная гарантийная наработка
        /// </summary>
        TotalGuarantee = 3,
    }
}
