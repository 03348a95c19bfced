/*
 * Converts both array arguments to SQL in the caller's context and uses each result as a derived
 * table, ain1 and ain2. It joins them on UID and selects ain1.UID. A failure converting either
 * array returns null with isCorrect false. The finished query is bracketed so it can be placed
 * inside a larger statement.
 */
using System;
using Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using System.Data.SqlClient;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ArrayExpressions
{
    /// <summary>Форматер выражения ArrayIntersectExtractFunction. Возвращает подзапрос с UID сущностей, входящих одновременно в первый массив сущностей(аргумент[0]) и во второй массив сущностей(аргумент[1])</summary>
    [EntityFilterExpression(typeof(ArrayIntersectExtractFunction))]
    internal class ArrayIntersectExtractFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            resultType = typeof(bool);
            var arrayExpression = expression as ArrayIntersectExtractFunction;
            
            // Array1 is converted before Array2, and Array2 is never converted once Array1 fails.
            var sqlArray1 = calculationToSql.ExpressionToSql(arrayExpression.Array1, context, out isCorrect, out _);
            if (!isCorrect) return null;

            var sqlArray2 = calculationToSql.ExpressionToSql(arrayExpression.Array2, context, out isCorrect, out _);
            if (!isCorrect) return null;

            var query = new SqlSelectQuery();
            query.Columns.Add(new SqlAliasableObject("ain1", "UID"));
            // Each array's SQL is bracketed before aliasing so it works as a derived table; both
            // results therefore need a UID column for the select and the join.
            query.From = new SqlFromClause(new SqlFromTable(new SqlAliasableObject(sqlArray1.SurroundWithBracket(), "ain1")));
            query.From.Tables[0].Join = new SqlJoin()
            {
                Table = new SqlAliasableObject(sqlArray2.SurroundWithBracket(), "ain2"),
                Predicate = SqlCondition.Equals(new SqlAliasableObject("ain1", "UID"), new SqlAliasableObject("ain2", "UID"))
            };

            return query.SurroundWithBracket();


        }
    }
}
