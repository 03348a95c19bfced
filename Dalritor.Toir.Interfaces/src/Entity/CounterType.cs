namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Whether a counter records increments or running totals; see CounterValueKind for how values
    /// are totalled.
    /// </summary>
    public enum CounterType
    {
        /// <summary>
        /// Наращение счётчика, в котором задаётся количество прошедших/наработанных единиц
        /// </summary>
        Increment = 0,

        /// <summary>
        /// Суммарные показания в соответствующих единицах измерения
        /// </summary>
        Total
    }        
}
