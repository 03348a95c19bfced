/*
 * Clones the context onto the list's item type and hands the list expression a negated,
 * null-coalesced item filter. The list expression is formatted into a select query, which is cut
 * to one row and wrapped as a bracketed subquery. That subquery is returned inside
 * SqlNotNullFunction with InvertMeaning set. Recursive functions and generated parameters gathered
 * by the inner formatting are copied back to the outer context.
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
    /// Formats an "all" check; an item fails when the item expression, with the default used when it
    /// yields null, is false, and the check is true when no item fails.
    /// </summary>
    [EntityFilterExpression(typeof(ListAllFunction))]
    internal class ListAllFunctionFormatter : ISqlCalculationFormatter
    {
        #region Methods

        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            ListAllFunction func = expression as ListAllFunction;
            CreateListBaseFunction exp = func.List;
            Expression itemFunc = func.ItemExpression;
            Expression defaultFunc = func.DefaultExpression;

            EntityType itemType = exp.GetListItemType(context.MainType);
            // The AdditionalFilter entry keeps only items whose coalesced item expression is not
            // true, so the subquery selects failing items. ContainerType carries the outer
            // FunctionType into the cloned context.
            CalculationFormatterContext listContext = context.Clone(
                context,
                itemType,
                itemType,
                null,
                new Dictionary<string, object>
                {
                    { "AdditionalFilter", Expression.Not(new NullCoalescingFunction(itemFunc, defaultFunc)) },
                    { "ContainerType", context.FunctionType },
                });
            // The cloned context shares the outer SelectQuery object instead of starting with
            // none.
            listContext.SelectQuery = context.SelectQuery;

            //Подзапрос не содержит условия сортировок
            listContext.IgnoreSortingSettings = true;

            SqlSelectQuery list = calculationToSql.ExpressionToSql(exp, listContext, out isCorrect, out resultType) as SqlSelectQuery;
            if (!isCorrect || list == null)
            {
                return null;
            }

            // Merging happens only after successful formatting, so the outer context keeps what
            // the subquery registered and the parameters it generated.
            context.RecursiveFunctions.AddRange(listContext.RecursiveFunctions);
            context.AllGeneratedParameters.AddRange(listContext.AllGeneratedParameters);

            list.SortColumns.Clear();
            // Any sort columns already built are removed. One row is enough, because only the
            // presence of a failing item matters.
            list.Top = 1;
            return new SqlNotNullFunction
                   {
                       InnerSql = list.SurroundWithBracket(),
                       InvertMeaning = true,
                   };
        }

        #endregion
    }
}
