namespace Dalritor.Core.QueryBuilder.Data
{
    /// <summary>
    ///     Указывает какую агрегирующую функцию использовать в запросе
    /// </summary>
    public enum SqlAggregates
    {
        /// <summary>
        ///     Агрегирующая функция AVG
        /// </summary>
        AVG,

        /// <summary>
        ///     Агрегирующая функция Count
        /// </summary>
        COUNT,

        /// <summary>
        ///     Агрегирующая функция Max
        /// </summary>
        MAX,

        /// <summary>
        ///     Агрегирующая функция Min
        /// </summary>
        MIN,

        /// <summary>
        ///     Агрегирующая функция SUM
        /// </summary>
        SUM
    }
}
