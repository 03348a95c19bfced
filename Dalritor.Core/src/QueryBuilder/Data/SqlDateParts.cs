namespace Dalritor.Core.QueryBuilder.Data
{
    /// <summary>
    ///     Указывает на используемую часть типа datetime
    /// </summary>
    public enum SqlDateParts
    {
        /// <summary>
        ///     Секунда
        /// </summary>
        Second,

        /// <summary>
        ///     Минута
        /// </summary>
        Minute,

        /// <summary>
        ///     Час
        /// </summary>
        Hour,

        /// <summary>
        ///     Год
        /// </summary>
        Year,

        /// <summary>
        ///     Hour of the day
        /// </summary>
        Hh,

        /// <summary>
        ///     Day (short)
        /// </summary>
        D,

        /// <summary>
        ///     Day (long)
        /// </summary>
        Dd,

        /// <summary>
        ///     Month
        /// </summary>
        Month,

        /// <summary>
        ///     Day
        /// </summary>
        Day,

        /// <summary>
        ///     Quarter of year
        /// </summary>
        Quarter
    }
}
