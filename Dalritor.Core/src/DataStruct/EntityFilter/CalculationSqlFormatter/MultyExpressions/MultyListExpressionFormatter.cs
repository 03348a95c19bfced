/*
 * Builds a bracketed subquery over the context's "Data" source that renders separated columns per
 * record, with result type string. The operand expressions are not translated; only their count
 * decides how many columns Col1, Col2 and so on are read.
 */
using System;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.MultyExpressions
{
    [EntityFilterExpression(typeof(MultyListExpression))]
    class MultyListExpressionFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression,CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            var function = expression as MultyListExpression;
            isCorrect = true;
            resultType = typeof(string);
            SqlSelectQuery selectStr = new SqlSelectQuery();
            // The context must hold "Data", "EntitySeparator" and "PropertySeparator" as SQL
            // statements.
            selectStr.From = new SqlFromClause(new SqlAliasableObject((SqlStatement)context.Data["Data"], "D"));
            SqlStatement columnStr =(SqlStatement) context.Data["EntitySeparator"];
            // For two operands the column is EntitySeparator + ISNULL(Col1,'') + PropertySeparator
            // + ISNULL(Col2,'') + PropertySeparator.
            for (int iii = 1; iii <= function.Operands.Length; iii++)
                columnStr = columnStr.Plus(new SqlIsNullFunction(new SqlAliasableObject("Col" + iii), new SqlConstant(""))).Plus((SqlStatement)context.Data["PropertySeparator"]);
            selectStr.Columns.Add(columnStr);
            selectStr.ForXml("",false);
            return selectStr.SurroundWithBracket();
        }

    }
}
