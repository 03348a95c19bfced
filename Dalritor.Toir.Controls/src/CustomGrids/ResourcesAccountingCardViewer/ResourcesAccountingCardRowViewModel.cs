using System;
using System.Collections.Generic;
using Dalritor.Toir.Controls.CertificateEditor;

namespace Dalritor.Toir.Controls.CustomGrids.ResourcesAccountingCardViewer
{
    /// <summary>
    /// Вью-модель строки "Карточки учета ресурсов".
    /// </summary>
    public class ResourcesAccountingCardRowViewModel
    {
        /// <summary>
        /// Дата.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Месяц и год.
        /// </summary>
        public string MonthAndYear { get; set; }

        /// <summary>
        /// Источник данных.
        /// </summary>
        public string DataSource { get; set; }

        /// <summary>
        /// Значения ячеек строки.
        /// </summary>
        public Dictionary<string, ResourceAccountingCardCellViewModel> Values { get; }
            = new Dictionary<string, ResourceAccountingCardCellViewModel>();
    }
}
