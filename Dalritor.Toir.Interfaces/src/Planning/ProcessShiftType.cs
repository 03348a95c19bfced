namespace Dalritor.Toir.Interfaces.Planning
{
    /// <summary>
    /// Тип сдвига для случая, когда процесс недопустимо запланировать в прошлое
    /// </summary>
    public enum ProcessShiftType
    {
        /// <summary>
        /// Сдвига нет
        /// </summary>
        None = 0,
        /// <summary>
        /// В календарных днях
        /// </summary>
        Days = 1,
        /// <summary>
        /// В укладках единицы периодичности
        /// </summary>
        CounterUnits = 2
    }
}
