using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Controls.CustomGrids.ResourcesAccountingCardViewer
{
    /// <summary>
    /// Вью-модель ячейки карточки учёта ресурсов.
    /// </summary>
    public class ResourceAccountingCardCellViewModel
    {
        /// <summary>
        /// Отображаемое значение.
        /// </summary>
        public string DisplayValue { get; set; }

        /// <summary>
        /// Значение.
        /// </summary>
        public IValue Value { get; set; }

        /// <summary>
        /// Тип ячейки.
        /// </summary>
        public ResourceAccountingCardCellType CellType { get; set; }
    }
}
