namespace Dalritor.Toir.Controls.CertificateEditor
{
    /// <summary>
    /// Режим редактирования документа (сертификата)
    /// </summary>
    public enum CertificateEditorMode
    {
        /// <summary>
        /// Создание сертификата
        /// </summary>
        Create = 0,

        /// <summary>
        /// Редактирование сертификата
        /// </summary>
        Edit = 1,

        /// <summary>
        /// Просмотр акта или сертификата 
        /// </summary>
        View = 2
    }
}
