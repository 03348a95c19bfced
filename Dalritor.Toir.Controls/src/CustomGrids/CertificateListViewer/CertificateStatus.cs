namespace Dalritor.Toir.Controls.CustomGrids.CertificateListViewer
{
    /// <summary>
    /// Статусы сертификатов
    /// </summary>
    internal enum CertificateStatus
    {
        /// <summary>
        /// В работе
        /// </summary>
        InWork,
        /// <summary>
        /// Отправлен
        /// </summary>
        Sent,
        /// <summary>
        /// Отправлен на доработку
        /// </summary>
        OnRework,
        /// <summary>
        /// Принят
        /// </summary>
        Delivered
    }
}
