/*
 * Translates an if-then-else expression into SQL. The then branch, else branch and condition are
 * translated first, and any failure returns null with isCorrect false. When the then branch is
 * boolean, the choice is written as a pure condition, (condition AND then) OR (negated condition
 * AND else), so it can stand wherever a condition is expected. Otherwise it becomes a bracketed if
 * function with an else part, and a condition that is not already one is compared with 1.
 */
using System;
using System.Linq.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.LogicalExpressions
{
    [EntityFilterExpression(typeof (IfFunction))]
    internal class IfFormatter : ISqlCalculationFormatter
    {
        /// <summary>
        /// resultType follows the then branch; the else and condition translations overwrite it
        /// along the way, and it is reset from thenType afterwards.
        /// </summary>
        public SqlStatement Format(Expression expression, CalculationFormatterContext retriever, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            var calcFunction = expression as IfFunction;
            resultType = typeof (bool);
            if (calcFunction == null)
            {
                isCorrect = false;
                return null;
            }
            Type thenType;
            var thenSqlStatement = calculationToSql.ExpressionToSql(calcFunction.ThenExpression, retriever, out isCorrect, out thenType, false);
            if (!isCorrect)
                return null;
            var elseSqlStatement = calculationToSql.ExpressionToSql(calcFunction.ElseExpression, retriever, out isCorrect, out resultType, false);
            if (!isCorrect)
                return null;
            var conditionSqlStatement = calculationToSql.ExpressionToSql(calcFunction.Condition, retriever, out isCorrect, out resultType, false);
            if (!isCorrect)
                return null;
            // A case expression used as the condition is flagged so it renders in its condition
            // form.
            if (conditionSqlStatement is SqlCaseFunction)
                (conditionSqlStatement as SqlCaseFunction).FormatForCondition = true;

            resultType = thenType;
            if (resultType == typeof (bool))
            {
                // The negated condition is translated as a separate statement through
                // NotOpExpression; flipping the first statement in place would also change it
                // inside the first group, since that group uses the same object.
                var notCondition = calculationToSql.ExpressionToSql(
                    new NotOpExpression(calcFunction.Condition), retriever, out isCorrect,
                    out resultType, false);
                if (!isCorrect)
                    return null;

                if (notCondition is SqlCaseFunction)
                    (notCondition as SqlCaseFunction).FormatForCondition = true;

                // Each part that is not already a condition is compared with 1, so a boolean flag
                // f becomes f = 1 and can be joined with And.
                if (!(conditionSqlStatement is SqlConditionBase))
                    conditionSqlStatement = new SqlCondition(conditionSqlStatement, SqlRelationOperators.Equal,
                        new SqlConstant(1));

                if (!(notCondition is SqlConditionBase))
                    notCondition = new SqlCondition(notCondition, SqlRelationOperators.Equal,
                        new SqlConstant(1));

                if (!(thenSqlStatement is SqlConditionBase))
                    thenSqlStatement = new SqlCondition(thenSqlStatement, SqlRelationOperators.Equal,
                        new SqlConstant(1));

                if (!(elseSqlStatement is SqlConditionBase))
                    elseSqlStatement = new SqlCondition(elseSqlStatement, SqlRelationOperators.Equal,
                        new SqlConstant(1));
                // Example: if(x > 5, a, b) with boolean a becomes ((x > 5 AND a = 1) OR (inverted
                // x > 5 AND b = 1)), with each group and the whole in brackets.
                var group1 = new SqlConditionGroup(((SqlConditionBase) conditionSqlStatement).And((SqlConditionBase) thenSqlStatement));
                group1.SurroundWithBracket();
                var group2 = new SqlConditionGroup(((SqlConditionBase) notCondition).And((SqlConditionBase) elseSqlStatement));
                group2.SurroundWithBracket();

                var returnGroup = new SqlConditionGroup(group1.Or(group2));
                returnGroup.SurroundWithBracket();

                return returnGroup;
            }
            // Non-boolean branches keep their value form and are placed inside a bracketed if
            // function.
            if(conditionSqlStatement is SqlConditionBase)
                return new SqlIfFunction((SqlConditionBase)conditionSqlStatement,thenSqlStatement)
                {
                    Else=elseSqlStatement,
                    SurroundWithBrackets=true
                };
            return new SqlIfFunction(new SqlCondition(conditionSqlStatement,SqlRelationOperators.Equal,
                    new SqlConstant(1)), thenSqlStatement)
            {
                Else = elseSqlStatement,
                SurroundWithBrackets = true
            };
        }
    }
}
