using System;

namespace Dalritor.Wpf.Controls.ImportExport
{
    /// <summary>
    /// Исключение для ошибок ImportExport
    /// </summary>
    [Serializable]
    public class ImportExportException : Exception
    {
        /// <summary>
        /// The message is shown to the user as the error text.
        /// </summary>
        public ImportExportException(string message) : base(message)
        {
        }
    }
}
