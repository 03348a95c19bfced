namespace Dalritor.Core.QueryBuilder.Data
{
    /// <summary>
    ///     Используется для выбора типа пересечения таблиц (джойна)
    /// </summary>
    public enum SqlJoinTypes
    {
        /// <summary>
        ///     Пересечение типа INNER JOIN
        /// </summary>
        Inner,

        /// <summary>
        ///     Пересечение типа LEFT OUTER JOIN
        /// </summary>
        Left,

        /// <summary>
        ///     Пересечение типа RIGHT OUTER JOIN
        /// </summary>
        Right,

        /// <summary>
        ///     Пересечение типа FULL OUTER JOIN
        /// </summary>
        Outer,

        /// <summary>
        ///     Пересечение типа CROSS APPLY
        /// </summary>
        CrossApply,

        /// <summary>
        ///     Пересечение типа OUTER APPLY
        /// </summary>
        OuterApply,

        Unknown
    }
}
