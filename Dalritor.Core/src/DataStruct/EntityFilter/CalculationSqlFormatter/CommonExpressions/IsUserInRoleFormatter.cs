/*
 * Translates an IsUserInRole function into an SQL EXISTS test against the link table between users
 * and security roles. The test is true when some row pairs the translated user with the translated
 * role. Both arguments go through the calculationToSql dispatcher with the same context, so each
 * can be any expression that dispatcher can translate. If either argument fails, translation
 * stops, returns null and leaves isCorrect false.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.CommonExpressions
{
    [EntityFilterExpression(typeof(IsUserInRoleFunction))]
    public class IsUserInRoleFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(
            Expression expression,
            CalculationFormatterContext context,
            ICalculationToSql calculationToSql,
            out bool isCorrect,
            out Type resultType,
            bool convertToString = false)
        {
            // This is set before the type check, so callers see bool even when translation fails.
            resultType = typeof(bool);

            var isUserInRole = expression as IsUserInRoleFunction;
            if (isUserInRole == null)
            {
                isCorrect = false;
                return null;
            }

            Type itemType;
            // A failure of the User argument is passed up unchanged through isCorrect and returns
            // null. The item types that come back are not used.
            var userStatement = calculationToSql.ExpressionToSql(isUserInRole.User, context, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            // Role is translated only after User has succeeded, and the isCorrect from this second
            // call is the one the caller sees.
            var roleStatement = calculationToSql.ExpressionToSql(isUserInRole.Role, context, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            // EXISTS (SELECT 1 FROM dalritor.Array_Roli_SysUser_SecurityRole sr WHERE user =
            // sr.SysUser_Id1 AND role = sr.SecurityRole_Id2). generateParameter is false because
            // both sides are already SQL expressions, not literal values to bind.
            var result = new SqlExistsCondition
            {
                Query = new SqlExistsQuery
                {
                    From = new SqlFromClause
                    {
                        Tables = new SqlFromTableList
                        {
                            new SqlFromTable{Table=new SqlAliasableObject(new[]{"dalritor", "Array_Roli_SysUser_SecurityRole"}, "sr")}
                        }
                    },
                    Columns = new List<SqlStatement>
                    {
                        new SqlConstant(1)
                    },
                    Condition = new SqlCondition(userStatement,
                                                 SqlRelationOperators.Equal,
                                                 new SqlAliasableObject("sr", "SysUser_Id1"),
                                                 invertLogic: false)
                        .And(new SqlCondition(roleStatement,
                                                 SqlRelationOperators.Equal,
                                                 new SqlAliasableObject("sr", "SecurityRole_Id2"),
                                                 invertLogic: false)
                                                 ),
                    SurroundWithBrackets = true,
                }
            };

            return result;
        }
    }
}
