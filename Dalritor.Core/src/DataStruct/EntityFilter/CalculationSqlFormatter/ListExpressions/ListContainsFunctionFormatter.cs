/*
 * Turns a list expression into an EXISTS test that is true when the list has at least one row. The
 * list is formatted on a context cloned to its item type. Its clauses are then copied into an
 * SqlExistsQuery that selects the constant 1. The result type is reported as bool.
 */
namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ListExpressions
{
    using Dalritor.Core.QueryBuilder.Data;
    using Dalritor.Core.QueryBuilder.Interfaces;
    using DataStruct.EntityFilter.Expressions.ListExpressions;
    using DataStruct.EntityFilter.Utilities;
    using System;
    using System.Collections.Generic;

    [EntityFilterExpression(typeof(ListContainsFunction))]
    internal class ListContainsFunctionFormatter : ISqlCalculationFormatter
    {
        #region Methods

        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            CreateListBaseFunction exp = (expression as ListContainsFunction).List;

            EntityType itemType = exp.GetListItemType(context.MainType);
            // Only ContainerType is passed. There is no item function or extra filter, so the list
            // is tested exactly as it is defined.
            CalculationFormatterContext listContext = context.Clone(
                context,
                itemType,
                itemType,
                null,
                new Dictionary<string, object>
                {
                    { "ContainerType", context.FunctionType },
                });
            listContext.SelectQuery = context.SelectQuery;

            //Подзапрос не содержит условия сортировок
            listContext.IgnoreSortingSettings = true;

            SqlSelectQuery list = calculationToSql.ExpressionToSql(exp, listContext, out isCorrect, out resultType) as SqlSelectQuery;
            if (!isCorrect || list == null)
            {
                return null;
            }

            // The list's own result type is replaced with bool, because an EXISTS test is
            // returned.
            resultType = typeof(bool);
            context.RecursiveFunctions.AddRange(listContext.RecursiveFunctions);
            context.AllGeneratedParameters.AddRange(listContext.AllGeneratedParameters);

            // Clearing the sort columns still matters even though SortColumns is not copied below,
            // because the copied clauses belong to the same list.
            list.SortColumns.Clear();
            // Every clause except the columns is taken from the formatted list, including Top,
            // offsets and grouping. The select list is replaced by constant 1, since EXISTS looks
            // only at whether rows exist.
            return new SqlExistsCondition
                   {
                       Query = new SqlExistsQuery
                               {
                                   Columns = new List<SqlStatement> { new SqlConstant(1) },
                                   Condition = list.Condition,
                                   Distinct = list.Distinct,
                                   For = list.For,
                                   From = list.From,
                                   IsWithGrouping = list.IsWithGrouping,
                                   Parameters = list.Parameters,
                                   Postcondition = list.Postcondition,
                                   Precondition = list.Precondition,
                                   RecordCount = list.RecordCount,
                                   RecordOffset = list.RecordOffset,
                                   Top = list.Top,
                                   With = list.With,
                               }
                   };
        }

        #endregion
    }
}
