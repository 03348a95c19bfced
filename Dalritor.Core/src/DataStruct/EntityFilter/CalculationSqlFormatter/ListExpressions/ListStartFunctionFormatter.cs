/*
 * Formats a list-start function as a bracketed TOP 1 subquery over the list. The list is formatted
 * in a cloned context built around the list's item type. That context carries the item expression
 * and the caller's function type, shares the caller's SelectQuery and ignores sort settings.
 * Recursive functions and generated parameters collected there are copied back into the caller's
 * context.
 */
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using System;
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ListExpressions
{
    [EntityFilterExpression(typeof(ListStartFunction))]
    class ListStartFunctionFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            ListStartFunction func = expression as ListStartFunction;
            CreateListBaseFunction list = func.List;
            Expression itemExpression = func.ItemExpression;
            EntityType itemType = list.GetListItemType(context.MainType);
            var newContext = context.Clone(context, itemType, itemType, null, new Dictionary<string, object>() { { "ItemFunction", itemExpression }, { "ContainerType", context.FunctionType } });
            newContext.SelectQuery = context.SelectQuery;
            newContext.IgnoreSortingSettings = true;
            // Only a SELECT result is usable; a formatting failure or any other statement type
            // returns null.
            var subSelect = calculationToSql.ExpressionToSql(list, newContext, out isCorrect, out resultType, false) as SqlSelectQuery;
            if (!isCorrect || subSelect == null)
                return null;
            subSelect.SortColumns.Clear();
            context.RecursiveFunctions.AddRange(newContext.RecursiveFunctions);
            context.AllGeneratedParameters.AddRange(newContext.AllGeneratedParameters);
            // With sorting removed, TOP 1 keeps a single row so that the subquery yields one
            // value.
            subSelect.Top = 1;
            return subSelect.SurroundWithBracket();
        }
    }
}
