using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using System;
using System.Linq.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.AggregateExpressions
{
    /// <summary>Форматтер для AggregateTypeArgumentExpression.</summary>
    [EntityFilterExpression(typeof(AggregateTypeArgumentExpression))]
    class AggregateTypeArgumentFormatter : ISqlCalculationFormatter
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
            isCorrect = true;
            var selector = expression as AggregateTypeArgumentExpression;
            resultType = typeof(string);

            AssertHelper.AssertNotNull(expression, "expression");

            if (selector == null)
            {
                isCorrect = false;
                return null;
            }

            // For example, the argument Order gives model.vOrder with views, and
            // model.vOrder_Persistent otherwise.
            if (context.UseViews)
            {
                return new SqlAliasableObject("model", "v" + selector.Argument);
            }
            else
                return new SqlAliasableObject("model", "v" + selector.Argument + "_Persistent");
        }
    }
}
