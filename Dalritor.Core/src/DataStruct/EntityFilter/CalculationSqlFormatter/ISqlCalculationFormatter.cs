using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter
{
    /// <summary>
    /// Formatter for one kind of expression token, registered through
    /// ICalculationToSql.RegisterFormatter.
    /// </summary>
    public interface ISqlCalculationFormatter
    {
        /// <summary>
        /// В этом методе происходит вывод sql-текста для определённого типа лексем. Может быть переопределён в наследниках.
        /// </summary>
        /// <param name="expression">Текущая лексема</param>
        /// <param name="context">sql-контекст</param>
        /// <param name="calculationToSql">Функция, формирующая sql-текст для лексемы</param>
        /// <param name="isCorrect">true, если можно преобразовать в sql-текст</param>
        /// <param name="resultType">Тип результата работы лексемы (например, int, string, decimal и т.д.)</param>
        SqlStatement Format(Expression expression, CalculationFormatterContext context,
                                                     ICalculationToSql calculationToSql, out bool isCorrect,
                                                     out System.Type resultType, bool convertToString = false);
    }
}
