namespace Dalritor.Core.QueryBuilder.Data
{
    /// <summary>
    ///     Указывает какой бинарный логический оператор использовать в запросе
    /// </summary>
    public enum SqlLogicOperators
    {
        /// <summary>
        ///     Логическое условие AND
        /// </summary>
        AND,

        /// <summary>
        ///     Логическое условие OR
        /// </summary>
        OR
    }
}
