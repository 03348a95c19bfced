using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using System;
using System.Linq.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.StringExpressions
{
    /// <summary>Форматтер для класса StringLengthFunction</summary>
    [EntityFilterExpression(typeof(StringLengthFunction))]
    class StringLengthFuncFormatter : ISqlCalculationFormatter
    {
        /// <summary>Форматирует указанное выражение.</summary>
        /// <param name="expression">Выражение, которое надо форматировать.</param>
        /// <param name="context">Контекст для форматирования выражения в SQL.</param>
        /// <param name="calculationToSql">Форматтер выражения в SQL.</param>
        /// <param name="isCorrect">Если <c>true</c>, то удалось успешно сформировать выражение.</param>
        /// <param name="resultType">Тип результата.</param>
        /// <param name="convertToString">Конвертировать в строку.</param>
        /// <returns>SQL выражение.</returns>
        public Dalritor.Core.QueryBuilder.Interfaces.SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            var selector = expression as StringLengthFunction;
            resultType = typeof(int);

            AssertHelper.AssertNotNull(expression, "expression");
            
            if (selector == null)
            {
                isCorrect = false;
                return null;
            }

            // The argument is requested as a string so the length applies to its text form.
            var strObj = calculationToSql.ExpressionToSql(selector.Arguments[0], context, out isCorrect, out resultType, true);
            // Reset after the call because the inner formatter overwrote resultType with the
            // argument's type.
            resultType = typeof(int);

            if (!isCorrect)
                return null;

            var length = new SqlLengthFunction
            {
                SqlObject = strObj
            };
            // Bracketed so that the length can be combined with surrounding operators safely.
            return length.SurroundWithBracket();
        }
    }
}
