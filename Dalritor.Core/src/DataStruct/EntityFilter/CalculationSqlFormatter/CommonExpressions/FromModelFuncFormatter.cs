/*
 * Translates the from-model function into a bracketed scalar subquery that reads a type's display
 * name from metadata. The argument is translated first and compared with the EntityTypes Name
 * column. The subquery joins TypeMetaPropertyDefinitions (alias tmpd) to EntityTypes on the type
 * id and keeps rows whose property name is DisplayName. It returns Value from the first row
 * ordered by ModifiedAt descending. The result type is reported as String on every path.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.CommonExpressions
{
    using System;
    using Core.QueryBuilder.Interfaces;
    using Utilities;

            [EntityFilterExpression(typeof(FromModelFunction))]
            internal class FromModelFuncFormatter : ISqlCalculationFormatter
            {
                public SqlStatement Format(
                    Expression expression,
                    CalculationFormatterContext context,
                    ICalculationToSql calculationToSql,
                    out Boolean isCorrect,
                    out Type resultType,
                    Boolean convertToString = false)
                {
                    resultType = typeof(System.String);

                    var func = expression as FromModelFunction;
                    if (func == null)
                    {
                        isCorrect = false;
                        return null;
                    }

                    // The argument's own translation decides success; if it fails, its isCorrect
                    // value is passed back unchanged together with null.
                    var arg = calculationToSql.ExpressionToSql(func.Argument, context, out isCorrect, out var resType);
                    if (!isCorrect)
                    {
                        return null;
                    }

                    // One alias shared by the joined table, the join predicate and the name
                    // condition, so renaming it here updates all three references.
                    const string alias = "typeTable";
                    // Shape produced: SELECT TOP 1 tmpd.Value from the join, where the type name
                    // equals the argument and tmpd.Name is DisplayName, ordered by ModifiedAt
                    // descending; when a type has several DisplayName rows, the most recently
                    // modified one wins.
                    var select = new SqlSelectQuery
                    {
                        Top = 1,
                        From = new SqlFromClause(new[]
                        {
                            new SqlFromTable("TypeMetaPropertyDefinitions", "tmpd", "dbo")
                            {
                                Join = new SqlJoin
                                {
                                    Table = new SqlAliasableObject(new string[]{"dbo", "EntityTypes"}, alias),
                                    Predicate = new SqlCondition(new SqlAliasableObject(alias, "Id"),SqlRelationOperators.Equal, new SqlAliasableObject("tmpd", "EntityTypeId"))
                                }
                            }
                        }),
                        Condition = new SqlCondition(new SqlAliasableObject(alias, "Name"),
                            SqlRelationOperators.Equal, arg)
                            .And(new SqlCondition(new SqlAliasableObject("tmpd", "Name"),
                                SqlRelationOperators.Equal, new SqlConstant("DisplayName"))),
                        Columns = new List<SqlStatement> { new SqlAliasableObject("tmpd", "Value") },
                        SortColumns = new List<SqlSortColumn>(){ new SqlSortColumn(){Column = new SqlAliasableObject("ModifiedAt"), Direction = SortOrder.Descending } },
                        SurroundWithBrackets = true
                    };
                    return select;
                }
            }
}
