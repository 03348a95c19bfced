namespace Dalritor.Toir.Controls.CustomGrids.ResourcesAccountingCardViewer
{
    /// <summary>
    /// Тип колонки таблицы учета.
    /// </summary>
    public enum ResourceAccountingCardCellType
    {
        /// <summary>
        /// Колонка наработки.
        /// </summary>
        Increment,
        /// <summary>
        /// Колонка итогов.
        /// </summary>
        Total,
        /// <summary>
        /// Колонка остатков.
        /// </summary>
        Remainder,
    }
}
