/*
 * Turns a first-item list function into SQL. The list is compiled in a cloned child context that
 * is typed to the list's items. The resulting select query is limited to one row. The child's
 * recursive functions and generated parameters are copied back into the caller's context.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ListExpressions
{
    /// <summary>
    /// Форматтер select функции
    /// </summary>
    [EntityFilterExpression(typeof(ListFirstItemFunction))]
    internal class ListFirstItemFunctionFormatter : ISqlCalculationFormatter
    {
        /// <summary>
        /// Интерфейс ISqlCalculationFormatter
        /// </summary>
        /// <param name="expression">Выражение</param>
        /// <param name="context">Контекст</param>
        /// <param name="calculationToSql">Конвертер в слои</param>
        /// <param name="isCorrect">Корректность</param>
        /// <param name="resultType">Тип результата</param>
        /// <param name="convertToString">Форматированное значение</param>
        /// <returns>SQL(у) код</returns>
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType,
            bool convertToString = false)
        {
            var listFunction = (expression as ListFirstItemFunction).List;
            // The result type is fixed to an entity, whatever the inner list compilation reports;
            // that inner type is discarded.
            resultType = typeof(IEntity);

            // The child context takes the list item type in both type slots and records the
            // caller's function type under ContainerType.
            var childrenContext = context.Clone(context, listFunction.GetListItemType(context.MainType), listFunction.GetListItemType(context.MainType), null, new Dictionary<string, object> { { "ContainerType", context.FunctionType } });
            childrenContext.SelectQuery = context.SelectQuery;
            var selectQuery = calculationToSql.ExpressionToSql(listFunction, childrenContext, out isCorrect, out var innerType) as SqlSelectQuery;
            // An inner failure, or a result that is not a select query, yields null; isCorrect
            // keeps whatever the inner call set.
            if (!isCorrect || selectQuery == null)
            {
                return null;
            }
            // Without this merge, recursive functions and parameters produced while compiling the
            // list would stay in the discarded child context.
            context.RecursiveFunctions.AddRange(childrenContext.RecursiveFunctions);
            context.AllGeneratedParameters.AddRange(childrenContext.AllGeneratedParameters);
            // Sort directions are left unchanged, so the single row follows the list's own sort
            // columns; the query is returned without brackets.
            selectQuery.Top = 1;
            return selectQuery;
        }
    }
}
