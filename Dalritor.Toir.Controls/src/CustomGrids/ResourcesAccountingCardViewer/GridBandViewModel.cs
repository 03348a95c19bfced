using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.CustomGrids.ResourcesAccountingCardViewer
{
    /// <summary>
    /// Вью-модель группы колонок таблицы.
    /// </summary>
    internal class GridBandViewModel : ViewModelBase
    {
        /// <summary>
        /// Заголовок.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Идентификатор.
        /// </summary>
        public string Id { get; set; }
    }
}
