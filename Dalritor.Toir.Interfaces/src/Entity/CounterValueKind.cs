namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Picks the ValueHelper.CalculateTotals rule: Increment values are summed, Total and Remainder
    /// take the latest dated value.
    /// </summary>
    public enum CounterValueKind
    {
        /// <summary>
        /// Значение наработки с начала эксплуатации       
        /// </summary>
        Increment = 0,

        /// <summary>
        /// Суммарное значении наработки (наработка в счётчике)
        /// </summary>
        Total,

        /// <summary>
        /// Остаток назначенного ресурса
        /// </summary>
        Remainder,
    }
}
