/*
 * Clones the context onto the list's item type and passes the null-coalesced item expression as an
 * extra filter. The list expression is formatted into a select query, limited to one row and
 * bracketed. The result is returned inside SqlNotNullFunction, so any matching item makes the
 * check hold. Recursive functions and generated parameters from the inner formatting are merged
 * back.
 */
namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ListExpressions
{
    using Dalritor.Core.QueryBuilder.Data;
    using Dalritor.Core.QueryBuilder.Interfaces;
    using DataStruct.EntityFilter.Expressions.ListExpressions;
    using DataStruct.EntityFilter.Expressions.RelationExpressions;
    using DataStruct.EntityFilter.Utilities;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Formats an "any" check: the item expression, falling back to the default, filters the list
    /// and the bracketed subquery is tested for NOT NULL.
    /// </summary>
    [EntityFilterExpression(typeof(ListAnyFunction))]
    internal class ListAnyFunctionFormatter : ISqlCalculationFormatter
    {
        #region Methods

        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            ListAnyFunction func = expression as ListAnyFunction;
            CreateListBaseFunction exp = func.List;
            Expression itemFunc = func.ItemExpression;
            Expression defaultFunc = func.DefaultExpression;

            EntityType itemType = exp.GetListItemType(context.MainType);
            // Unlike the "all" formatter, the filter here is not negated, so the subquery selects
            // items that satisfy the item expression or, failing that, its default.
            CalculationFormatterContext listContext = context.Clone(
                context,
                itemType,
                itemType,
                null,
                new Dictionary<string, object>
                {
                    { "AdditionalFilter", new NullCoalescingFunction(itemFunc, defaultFunc) },
                    { "ContainerType", context.FunctionType },
                });
            listContext.SelectQuery = context.SelectQuery;

            //Подзапрос не содержит условия сортировок
            listContext.IgnoreSortingSettings = true;

            // A failed format or a result that is not a select query returns null, with isCorrect
            // as reported or false.
            SqlSelectQuery list = calculationToSql.ExpressionToSql(exp, listContext, out isCorrect, out resultType) as SqlSelectQuery;
            if (!isCorrect || list == null)
            {
                return null;
            }

            // These are copied only on success, so the outer query gets the parameters the
            // subquery refers to.
            context.RecursiveFunctions.AddRange(listContext.RecursiveFunctions);
            context.AllGeneratedParameters.AddRange(listContext.AllGeneratedParameters);

            list.SortColumns.Clear();
            // Top 1 is enough, because only whether any row exists matters.
            list.Top = 1;
            return new SqlNotNullFunction
                    {
                        InnerSql = list.SurroundWithBracket(),
                    };
        }

        #endregion
    }
}
