/*
 * Turns a file-size expression into a bracketed subquery that reads Size from the File table,
 * aliased fileTable, for the row whose Id equals the SQL of the file operand, typed as long. If
 * the expression is of another type, or the operand fails to format, the result is null and
 * isCorrect is false.
 */
using Dalritor.Core.DataStruct.EntityFilter.Expressions.FileExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using System;
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.FileExpressions
{
    [EntityFilterExpression(typeof(FileSizeExpression))]
    class FileSizeFuncFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext retriever, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            FileSizeExpression func = expression as FileSizeExpression;
            resultType = typeof(long);

            if (func == null)
            {
                isCorrect = false;
                return null;
            }

            Type fieldType;
            // The operand's type is discarded; its SQL is compared with fileTable.Id, so it is
            // expected to yield a file Id.
            var fileExp = calculationToSql.ExpressionToSql(func.File,retriever, out isCorrect, out fieldType,false);
            if (!isCorrect)
                return null;

            string fileTableAlias = "fileTable";
            // Brackets let the one-column SELECT act as a single numeric value inside the
            // enclosing expression.
            SqlStatement statement = new SqlSelectQuery
            {
                From = new SqlFromClause(new SqlFromTable("File" , fileTableAlias , "dbo")),
                Columns = new List<SqlStatement>() { new SqlAliasableObject("Size") },
                Condition = new SqlCondition(new SqlAliasableObject(new string[] { fileTableAlias , "Id" }) , SqlRelationOperators.Equal , fileExp),
                SurroundWithBrackets = true
            };

            return statement;
        }
    }
}
