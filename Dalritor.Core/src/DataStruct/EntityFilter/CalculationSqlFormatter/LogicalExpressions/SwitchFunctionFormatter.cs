/*
 * Turns a SwitchFunction into an SQL CASE expression. The switched value is translated once, and
 * every CaseFunction in Cases becomes one WHEN branch whose condition ORs equality tests of that
 * value against the case's options. DefaultResult becomes the ELSE part. All sub-expressions go
 * through the shared ICalculationToSql translator, and the first failed translation aborts with
 * null and isCorrect false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.LogicalExpressions
{
    [EntityFilterExpression(typeof(SwitchFunction))]
    class SwitchFunctionFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context,
            ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            var expr = expression as SwitchFunction;
            // resultType starts as bool, but every later ExpressionToSql call overwrites it. On
            // success it holds the type reported for DefaultResult, not bool.
            resultType = typeof(bool);
            if (expr == null)
            {
                isCorrect = false;
                return null;
            }

            SqlStatement conditionSql = calculationToSql.ExpressionToSql(expr.Value, context, out isCorrect, out resultType);
            if (!isCorrect)
            {
                return null;
            }
                
            List<Tuple<SqlConditionBase, SqlStatement>> items = new List<Tuple<SqlConditionBase, SqlStatement>>();
            // Only CaseFunction operands are used; any other operand kind in Cases is skipped
            // without error.
            foreach (var op in expr.Cases.Operands.OfType<CaseFunction>())
            {
                var operands = new List<SqlStatement>();
                foreach (Expression operand in op.Options.Operands)
                {
                    SqlStatement sql = calculationToSql.ExpressionToSql(operand, context, out isCorrect, out resultType);
                    if (!isCorrect)
                    {
                        return null;
                    }
                    operands.Add(sql);
                }

                // The same conditionSql instance is reused in every equality. For options 1 and 2
                // the branch condition reads value = 1 OR value = 2.
                SqlConditionBase conditions = SqlConditionBase.Or(operands.Select(o => SqlCondition.Equals(conditionSql, o)));
                SqlStatement result = calculationToSql.ExpressionToSql(op.Result, context, out isCorrect, out resultType);

                if (!isCorrect)
                {
                    return null;
                }

                // A boolean result that is itself a condition cannot stand as a CASE result, so it
                // is wrapped in a nested CASE that yields the constant 1 when it holds and 0 otherwise.
                if (resultType == typeof(bool) && result is SqlConditionBase)
                {
                    // превращаем в выражение типа CASE WHEN (выражение) THEN 1 ELSE 0 END
                    result = new SqlConditionCaseFunction
                    {
                        Else = new SqlConstant(0),
                        Body = new Dictionary<SqlConditionBase, SqlStatement> { { (SqlConditionBase) result, new SqlConstant(1) } }
                    };
                }
                items.Add(new Tuple<SqlConditionBase, SqlStatement>(conditions, result));
            }

            // The default is translated only after all cases have translated, and its SQL becomes
            // the ELSE of the outer CASE.
            SqlStatement defaultResult = calculationToSql.ExpressionToSql(expr.DefaultResult, context, out isCorrect, out resultType);
            if (!isCorrect)
            {
                return null;
            }
            
            // Each branch condition becomes a dictionary key, so ToDictionary throws
            // ArgumentException if two branches produce conditions that compare equal.
            var res = new SqlConditionCaseFunction
            {
                Else = defaultResult,
                Body = items.ToDictionary(t => t.Item1, t => t.Item2)
            };


            return res;
        }

    }
}
