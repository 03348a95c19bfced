/*
 * Turns a list expression into a bracketed scalar subquery that yields the item expression for the
 * first row of the list. The item expression reaches the list formatting through the cloned
 * context. The query is then limited to one row. Inner recursive functions and generated
 * parameters are merged into the outer context.
 */
namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ListExpressions
{
    using Dalritor.Core.QueryBuilder.Data;
    using Dalritor.Core.QueryBuilder.Interfaces;
    using DataStruct.EntityFilter.Expressions.ListExpressions;
    using DataStruct.EntityFilter.Utilities;
    using System.Collections.Generic;
    using System;

    [EntityFilterExpression(typeof(ListFirstFunction))]
    internal class ListFirstFunctionFormatter : ISqlCalculationFormatter
    {
        #region Methods

        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            ListFirstFunction func = expression as ListFirstFunction;
            CreateListBaseFunction exp = func.List;
            Expression itemFunc = func.ItemExpression;
            EntityType itemType = exp.GetListItemType(context.MainType);
            // ItemFunction makes each row carry the item expression's value, so the single row
            // kept below yields that value.
            CalculationFormatterContext listContext = context.Clone(context, itemType, itemType, null, new Dictionary<string, object>()
                                                                        {
                                                                            { "ItemFunction", itemFunc },
                                                                            { "ContainerType", context.FunctionType }
                                                                        });
            listContext.SelectQuery = context.SelectQuery;

            // IgnoreSortingSettings is not set here, so whatever ordering the list formatting
            // applies decides which row counts as first.
            SqlSelectQuery list = calculationToSql.ExpressionToSql(exp, listContext, out isCorrect, out resultType) as SqlSelectQuery;
            if (!isCorrect || list == null)
            {
                return null;
            }

            context.RecursiveFunctions.AddRange(listContext.RecursiveFunctions);
            context.AllGeneratedParameters.AddRange(listContext.AllGeneratedParameters);

            // Sort columns are kept, unlike in the other list formatters. Top 1 then picks the
            // first row in that order.
            list.Top = 1;
            return list.SurroundWithBracket();
        }

        #endregion
    }
}
